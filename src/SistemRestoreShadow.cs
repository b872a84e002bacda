using System.ServiceModel;

namespace PrisaZa
{
    /// <summary>
    /// Volume and shadow storage figures; both raw and GB forms are strings whose units are set by
    /// the producer.
    /// </summary>
    public class SistemRestoreShadow
    {
        public string systemName { get; set; }
        public string label { get; set; }
        public string driveLetter { get; set; }
        public string deviceID { get; set; }
        /// <summary>
        /// The Rec variants sit beside deviceID and the other fields as second forms of the same
        /// value.
        /// </summary>
        public string deviceIDRec { get; set; }
        public string capacity { get; set; }
        public string capacityGB { get; set; }
        public string freeSpace { get; set; }
        public string freeSpaceGB { get; set; }
        public string spaceUsePercent { get; set; }
        public string shadowStoAllocatedSpaceGB { get; set; }
        public string shadowStoAllocatedSpace { get; set; }
        public string shadowStoDiffVolume { get; set; }
        public string shadowStoDiffVolumeRec { get; set; }
        public string shadowStoMaxSpace { get; set; }
        public string shadowStoMaxSpaceGB { get; set; }
        public string shadowStoUsedSpace { get; set; }
        public string shadowStoUsedSpaceGB { get; set; }
        public string shadowStoSpaceFree { get; set; }
        public string shadowStoVolume { get; set; }
        public string shadowcopy_deviceObject { get; set; }
        public string shadowcopy_installDate { get; set; }
        public string shadowcopy_volumeName { get; set; }
        public string shadowcopy_volumeNameRec { get; set; }
    }
}
