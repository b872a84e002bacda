using System.ServiceModel;

namespace PrisaZa
{
    /// <summary>
    /// Operating system service entry with state, start mode and executable path, all as strings.
    /// </summary>
    public class ServicesUtil
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }        
        public string State { get; set; }
        public string StartMode { get; set; }
        public string Status { get; set; }
        public string AcceptStop { get; set; }
        public string PathName { get; set; }        
    }
}
