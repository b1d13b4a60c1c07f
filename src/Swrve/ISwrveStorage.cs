using System;

namespace Swrve
{
    /// <summary>
    /// Persists SDK data by tag, optionally split per user.
    /// </summary>
    public interface ISwrveStorage
    {
        /// <summary>
        /// Try to save data given the tag name. If userId is supplied use the userId as 
        /// part of the key to segment data at runtime.
        /// </summary>
        /// <exception cref="System.IO.IOException">IO problem saving file</exception>
        void Save(string tag, string data, string userId = null);

        /// <summary>
        /// Load data from the given tag name. If the userId is supplied load the data
        /// using the userId to segement the data.
        /// </summary>
        /// <exception cref="System.IO.IOException">IO problem saving file</exception>
        string Load(string tag, string userId = null);
        
        /// <summary>
        /// Remove the data for given tag and the optional userId.
        /// </summary>
        /// <exception cref="System.IO.IOException">IO problem saving file</exception>
        void Remove(string tag, string userId = null);

        /// <summary>
        /// Restoring secure storage can fail if no content exists. If a failure
        /// occurs then fire the supplied callback allowing the client to manage this
        /// problem. Only one listener can be set at any time.
        /// </summary>
        void SetSecureFailedListener(Action callback);

        /// <summary>
        /// Try and save the content in the file system using hashing and encryption to make tampering
        /// very difficult.
        /// </summary>
        void SaveSecure(string tag, string data, string userId = null);

        /// <summary>
        /// Restore secure data from the filesystem. Content may have been tampered with so the
        /// results may be null.
        /// </summary>
        /// <param name="tag">the name of the file to look for on the filesystem</param>
        /// <param name="userId">optional userId that can segment the stores of data per user</param>
        /// <returns>restored string otherwise null</returns>
        string LoadSecure(string tag, string userId = null);
    }
}
