/*
 * A plain calendar event: title and description spanning StartDt to EndDt, with the time zone kept
 * as a string.
 */
using System;

namespace Brisaro.DataContracts.Cal
{
    public class CalEvent
    {
        public string Title { get; set; }
        public DateTime StartDt { get; set; }
        public DateTime EndDt { get; set; }
        public string Description { get; set; }
        public string TimeZone { get; set; }
    }
}
