using System.Collections.Generic;
using System.IO;

namespace BellaRia.Configfiles
{
    /// <summary>
    /// One [section] of a simulator .cfg file: its header line and the lines below it.
    /// </summary>
    public class CfgSection
    {
        public string title;
        public List<string> body = new List<string>();

        public CfgSection(string header)
        {
            title = header;
        }

        /// <summary>
        /// Adds a line of this section. Returns false, without adding it, when the line starts
        /// the next section.
        /// </summary>
        public bool AddLine(string line)
        {
            if (line.Trim().StartsWith("["))
                return false;
            body.Add(line);
            return true;
        }

        public void WriteData(StreamWriter writer)
        {
            writer.WriteLine(title);
            foreach (string line in body)
                writer.WriteLine(line);
        }
    }
}
