/*
 * Holds a single error message string as the content of an alarm.
 */
namespace MQTTJsonFormat
{
    public class Alarm
    {
        public string ErrorMassage { get; set; }
    }
}
