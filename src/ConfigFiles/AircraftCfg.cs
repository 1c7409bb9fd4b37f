/*
 * Loads an aircraft configuration file into line lists and writes it back. ReadCfg walks the file
 * once: ordinary and comment lines stay in body in their order, while each camera definition
 * section is lifted out into cameraDefinitions and then tallied by category. WriteCfg writes body
 * back, replacing the eyepoint line when eyepointChange is set, and then appends every camera
 * definition at the end. ReadCfg must run before WriteCfg, since it sets fileName.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BellaRia.ConfigFiles
{
    public class AircraftCfg : ConfigFile
    {
        public string aircraftName;
        /// <summary>
        /// Only when this is true does WriteCfg replace the eyepoint line; the constructor starts
        /// it false.
        /// </summary>
        public bool eyepointChange;
        public Eyepoint eyepoint;

        /// <summary>
        /// Highest camera definition number found by the last ReadCfg, reset to 0 at its start; for
        /// example, sections 001 and 003 leave 3.
        /// </summary>
        public int maxNum;

        public AircraftCfg(string aircraftName)
        {
            this.eyepointChange = false;
            this.aircraftName = aircraftName;
        }

        /// <summary>
        /// Returns true only if some non-comment line contains "[fltsim." in any case and some
        /// non-comment line contains aircraftName with matching case.
        /// </summary>
        public bool ReadCfg(string filename)
        {
            this.fileName = filename;
            this.categories = new List<Category>();
            this.cameraDefinitions = new List<CameraDefinition>();
            this.body = new List<string>();

            bool dataFound = false;
            bool aircraftNameFound = false;

            this.maxNum = 0;

            // Uses the system default encoding, as WriteCfg does, unless a byte order mark says
            // otherwise.
            StreamReader stream = new StreamReader(filename, System.Text.Encoding.Default, true);
            string text = stream.ReadLine();

            while (text != null)
            {
                // Lines starting with // or ; go straight to body and skip every check below, so a
                // commented-out eyepoint or camera header is kept as plain text.
                if (text.Trim().StartsWith("//") || text.Trim().StartsWith(";"))
                {
                    this.body.Add(text);
                    text = stream.ReadLine();
                }
                else
                {

                    if (!dataFound)
                    {
                        if (text.ToLower().Contains("[fltsim."))
                            dataFound = true;
                    }

                    if (!aircraftNameFound)
                    {
                        if (text.Contains(this.aircraftName))
                            aircraftNameFound = true;
                    }

                    // The stored eyepoint is replaced by the text after the first '=', up to any
                    // second '='; the last matching line wins.
                    if (text.ToLower().Contains("eyepoint"))
                    {
                        this.eyepoint = new Eyepoint(text.Split('=')[1].Trim());
                    }

                    bool newHeader = true;
                    CameraDefinition camDef = null;

                    if (text.ToLower().Contains("cameradefinition"))
                    {
                        // For example, "[CameraDefinition.003]" becomes "CameraDefinition.003",
                        // and the part after the first '.' is "003".
                        string t = text.Replace("[", "").Replace("]", "");
                        string tt = t.Split('.')[1];

                        camDef = new CameraDefinition(tt);

                        int num = int.Parse(camDef.id);

                        if (num > this.maxNum)
                            this.maxNum = num;

                        camDef.AddValue(text);

                        // Takes the section's lines up to the next line containing '['. That
                        // header stays in text and newHeader is cleared, so the outer loop handles
                        // it on its next pass without reading ahead, and back-to-back camera
                        // sections are each collected.
                        while ((text = stream.ReadLine()) != null)
                        {
                            if (text.Contains("["))
                            {
                                this.cameraDefinitions.Add(camDef);
                                newHeader = false;
                                break;
                            }

                            // Trailing // comments are cut from camera lines, so they are not
                            // written back.
                            if (text.Contains("//"))
                                text = text.Substring(0, text.IndexOf("//"));

                            camDef.AddValue(text);
                        }
                    }


                    // A camera section that runs to the end of the file has no following header to
                    // add it above, so it is added here.
                    if (text == null && camDef != null)
                    {
                        this.cameraDefinitions.Add(camDef);
                    }

                    // Camera sections never enter body; WriteCfg appends them after it instead.
                    if (text != null && newHeader)
                    {
                        this.body.Add(text);
                        text = stream.ReadLine();
                        camDef = null;
                    }
                 
                }
            }

            stream.Close();

            // Builds one Category per distinct category name and counts its cameras; definitions
            // with no category are skipped.
            foreach (CameraDefinition camDef in this.cameraDefinitions)
            {
                if (camDef.category == null)
                    continue;

                Category category = this.GetCategory(camDef.category);

                if (category == null)
                {
                    category = new Category(camDef.category);
                    this.categories.Add(category);
                }

                // This loop only ever sets cycleHidden to false, when a camera in the category has
                // it missing, empty or "no".
                if (camDef.cycleHidden == null || camDef.cycleHidden == string.Empty || camDef.cycleHidden.Equals("no"))
                    category.cycleHidden = false;

                category.cameraCount++;
            }

            return (dataFound && aircraftNameFound);
        }

        public void WriteCfg()
        {

            string backupFile = this.fileName + "_CPXBAK";

            // An existing backup is deleted first because File.Move fails when its target exists.
            // The _orig copy is made only when no backup exists yet.
            if (File.Exists(backupFile))
            { 
                File.Delete(fileName + "_CPXBAK");
            }
            else
            {
                if (!File.Exists(fileName + "_orig"))
                    File.Copy(fileName, fileName + "_orig");
            }

            File.Move(fileName, fileName + "_CPXBAK");

            StreamWriter stream = new StreamWriter(fileName, false, Encoding.Default);
            string lastln = "";
           
            foreach (string text in this.body)
            {
                // The old eyepoint line is kept as a comment above the new one; lines that are
                // already comments are copied unchanged.
                if (!text.Trim().StartsWith("//") &&
                    text.ToLower().Contains("eyepoint") &&
                    this.eyepointChange)
                {
                    stream.WriteLine("//" + text);
                    stream.WriteLine("eyepoint = " + this.eyepoint.GetXyzString());
                }
                else
                {
                    stream.WriteLine(text);
                }

                lastln = text;

            }

            // Puts a blank line before the camera sections unless body already ended with one or
            // was empty.
            if (!lastln.Equals(""))
            {
                stream.WriteLine();
            }

            //write camera definitions

            foreach (CameraDefinition camera in this.cameraDefinitions)
            {
                foreach (string text in camera.GetLines())
                {
                    stream.WriteLine(text);
                }

                // Each camera section is followed by a blank line.
                stream.WriteLine();
            }

            stream.Close();

        }

    }
}
