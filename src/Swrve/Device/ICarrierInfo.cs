/*
 * Contract for reading a carrier's name, ISO country code and carrier code as strings.
 */
using UnityEngine;

namespace Swrve.Device
{
	public interface ICarrierInfo
	{
		string GetName();

		string GetIsoCountryCode();
		
		string GetCarrierCode();
	}
}
