/*
 * A meter's hex serial, last signal byte and time, and packet count.
 */
namespace WMbusConcentratorLocation
{
    public class Site
    {
        public string serial;
        public int signal;
        public string time;
        public int count;
    }
}
