using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BellaRia.ConfigFiles
{
    /// <summary>
    /// The simulator's cameras.cfg: its camera sections and the lines around them, read and
    /// written as AircraftCfg does. The AI traffic view steps through the AI aircraft with a camera
    /// of the AirTraffic category.
    /// </summary>
    public class CamerasCfg : ConfigFile
    {
        public const string AiTrafficCamera = "BellaRia AI Traffic";

        public bool vcfound;
        public string aiTrafficCamTitle;

        public void ReadCfg(string filename)
        {
            this.fileName = filename;
            CameraDefinition camDef = null;
            foreach (string text in File.ReadAllLines(filename, Encoding.Default))
            {
                if (text.Trim().StartsWith("["))
                {
                    camDef = null;
                    if (text.ToLower().Contains("cameradefinition."))
                    {
                        camDef = new CameraDefinition(text.Trim().Trim('[', ']').Split('.')[1]);
                        this.cameraDefinitions.Add(camDef);
                    }
                }
                // Blank lines end a camera section; WriteCfg puts one after each camera again.
                if (camDef != null && text.Trim().Length > 0)
                    camDef.AddValue(text);
                else if (camDef == null)
                    this.body.Add(text);
            }
            CameraDefinition aiCam = this.cameraDefinitions.Find(c => "AirTraffic".Equals(c.category, StringComparison.OrdinalIgnoreCase));
            this.aiTrafficCamTitle = aiCam == null ? null : aiCam.title;
            this.vcfound = this.cameraDefinitions.Exists(c => "Virtual Cockpit".Equals(c.title, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Adds the AI traffic camera under the next free number.
        /// </summary>
        public void AddAiTrafficCamera()
        {
            int maxNum = 0;
            foreach (CameraDefinition c in this.cameraDefinitions)
                maxNum = Math.Max(maxNum, int.Parse(c.id));
            CameraDefinition camDef = new CameraDefinition((maxNum + 1).ToString("000"));
            foreach (string text in new string[] { "[CameraDefinition." + camDef.id + "]", "Title = \"" + AiTrafficCamera + "\"",
                "Guid = {" + Guid.NewGuid().ToString().ToUpper() + "}", "Description = The AI aircraft followed by BellaRia",
                "Origin = Center", "Track = FlatChase", "SnapPbhAdjust = Swivel", "PanPbhAdjust = Swivel", "AllowZoom = TRUE",
                "InitialZoom = 0.6", "InitialXyz = 0, 8, -60", "InitialPbh = 8, 0, 0", "XyzAdjust = TRUE", "ShowWeather = Yes",
                "Category = AirTraffic", "CycleHidden = No", "Transition = No" })
                camDef.AddValue(text);
            this.cameraDefinitions.Add(camDef);
            this.aiTrafficCamTitle = camDef.title;
        }

        /// <summary>
        /// The file as first found is kept once as cameras.cfg_orig.
        /// </summary>
        public void WriteCfg()
        {
            if (!File.Exists(this.fileName + "_orig"))
                File.Copy(this.fileName, this.fileName + "_orig");
            List<string> lines = new List<string>(this.body);
            foreach (CameraDefinition camera in this.cameraDefinitions)
            {
                lines.AddRange(camera.GetLines());
                lines.Add("");
            }
            File.WriteAllLines(this.fileName, lines, Encoding.Default);
        }
    }
}
