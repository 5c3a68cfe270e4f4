/*
 * Holds a number together with the text of a process message.
 */
namespace MQTTJsonFormat.MWS
{
    public class ProcessType
    {
        public int SN { get; set; }

        public string ProcessMassage { get; set; }
    }
}
