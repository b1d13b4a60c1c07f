/*
 * GET and POST return IEnumerator, so they can run as Unity coroutines, and hand a RESTResponse to
 * the listener.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Swrve.REST
{
	public interface IRESTClient
	{
		IEnumerator Get(string url, Action<RESTResponse> listener);

		IEnumerator Post(string url, byte[] encodedData, Dictionary<string, string> headers, Action<RESTResponse> listener);
    }
}
