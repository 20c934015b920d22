/*
 * Carries a popup's texts, button labels, payload and async button events; each event stays null
 * until += adds a handler.
 */
using System;

namespace NorroTo.Core.SmartClient.Libs
{
    public class PopupData
    {
        public string Topic { get; set; }
        public string Detail { get; set; }
        public string AgreeButtonText { get; set; }
        public string CancelButtonText { get; set; }
        public AsyncEvent<EventArgs> AgreeButtonEvent { get; set; }
        public AsyncEvent<EventArgs> CancelButtonEvent { get; set; }
        public object Parameters { get; set; }
    }
}
