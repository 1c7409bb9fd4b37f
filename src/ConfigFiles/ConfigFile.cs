using System;
using System.Collections.Generic;

namespace BellaRia.ConfigFiles
{
    /// <summary>
    /// A simulator .cfg file with camera definitions: its lines outside the camera sections,
    /// the camera sections and the camera categories they name.
    /// </summary>
    public class ConfigFile
    {
        public string fileName;
        public List<string> body = new List<string>();
        public List<Category> categories = new List<Category>();
        public List<CameraDefinition> cameraDefinitions = new List<CameraDefinition>();

        public Category GetCategory(string name)
        {
            return categories.Find(c => c.name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// A camera category; cycleHidden stays true only while every camera of it hides from the cycle.
    /// </summary>
    public class Category
    {
        public string name;
        public bool cycleHidden = true;
        public int cameraCount;

        public Category(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// One [CameraDefinition.NNN] section, kept line by line.
    /// </summary>
    public class CameraDefinition
    {
        public string id;
        public string title;
        public string category;
        public string cycleHidden;
        private List<string> lines = new List<string>();

        public CameraDefinition(string id)
        {
            this.id = id;
        }

        public void AddValue(string line)
        {
            lines.Add(line);
            string[] parts = line.Split(new char[] { '=' }, 2);
            if (parts.Length < 2) return;
            string key = parts[0].Trim().ToLower();
            string value = parts[1].Trim();
            if (key == "category") category = value;
            else if (key == "cyclehidden") cycleHidden = value.ToLower();
            else if (key == "title") title = value.Trim('"');
        }

        public List<string> GetLines()
        {
            return lines;
        }
    }

    /// <summary>
    /// The eyepoint of aircraft.cfg: "x, y, z" in feet.
    /// </summary>
    public class Eyepoint
    {
        public double x;
        public double y;
        public double z;

        public Eyepoint(string xyz)
        {
            string[] parts = xyz.Split(',');
            x = double.Parse(parts[0].Trim(), System.Globalization.CultureInfo.InvariantCulture);
            y = double.Parse(parts[1].Trim(), System.Globalization.CultureInfo.InvariantCulture);
            z = double.Parse(parts[2].Trim(), System.Globalization.CultureInfo.InvariantCulture);
        }

        public string GetXyzString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, {1}, {2}", x, y, z);
        }
    }
}
