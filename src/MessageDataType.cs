using System;

namespace SMSapp
{
    /// <summary>
    /// One template as stored and shown in the list; Id is what MainPage matches on.
    /// </summary>
    public class MessageDataType
    {
        public Guid Id { get; set; } //GUID element for holding a unique id number
        public string Title { get; set; } //holds the template's Title text
        public string Message { get; set; } //holds the template's Message text
    }
}
