/*
 * Classifies a web request's outcome: no error, a network error, or an application error found in
 * the header or the body.
 */
using UnityEngine;

namespace Swrve.Helpers
{
    public enum WwwDeducedError {
        NoError,
        NetworkError,
        ApplicationErrorHeader,
        ApplicationErrorBody
    }
}
