namespace BellaRia.ConfigFiles
{
    /// <summary>
    /// The simulator's cameras.cfg.
    /// </summary>
    public class CamerasCfg : ConfigFile
    {
        public bool vcfound;
        public string aiTrafficCamTitle;
    }
}
