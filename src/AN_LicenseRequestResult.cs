using UnityEngine;

/// <summary>
/// Values run 0 to 9 with no gaps and are set explicitly, so reordering members leaves each number
/// unchanged.
/// </summary>
public enum AN_LicenseRequestResult  {
	
	/**
     * Response (<code>int</code>): the application is properly licensed. Returned
     * to the application only if the user has purchased this app with Google
     * Play. An application can still be pirated but still get this result back
     * because there is no copy protection on proprietary Android code.
     * However, this result usually indicates a legitimate user.
     */
    RESULT_LICENSED = 0,

    /// <summary>
    /// Keep each number fixed when adding members; code working with the raw number expects these
    /// exact values.
    /// </summary>
    RESULT_RETRY = 1,

     /**
     * Response: the application is not licensed. Returned only if the server
     * has explicitly told the client that the application is not licensed.
     */
    RESULT_NOT_LICENSED = 2,

    ERROR_CHECK_IN_PROGRESS = 3,

    /**
     * Local error: An invalid package name was passed to the service.
     */
    ERROR_INVALID_PACKAGE_NAME = 4,

    /**
     * Local error: An invalid public key was passed to the service.
     */
    ERROR_INVALID_PUBLIC_KEY = 5,

    /**
     * Local error: The application does not have permission to call the
     * service.
     */
    ERROR_MISSING_PERMISSION = 6,

    /**
     * Local error: A response that passed local verification has a nonce that
     * does not match the one in the request.
     */
    ERROR_NON_MATCHING_UID = 7,

    /**
     * Local error: This application is not signed or was not downloaded from
     * Google Play.
     */
    ERROR_NOT_MARKET_MANAGED = 8,

    /**
     * Error contacting the server for a reason not in the list above, for
     * example Error 500. An application can retry the license request.
     */
    ERROR_UNKNOWN = 9
};
