using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Event data for a failed ad load; the handlers here only log Message.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public AdFailedToLoadEventArgs(){}

        // Gets or sets the error message.
        public string Message { get; set; }
    }
}
