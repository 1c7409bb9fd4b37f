/*
 * Describes one aircraft livery found under an aircraft directory: its title, texture, panel and
 * thumbnail names, ATC data and UI strings. The texture directory and thumbnail path are built
 * from the directory and those names on first use and then cached. The existence checks build on
 * these paths and query the file system each time. Equality is by reference. Sorting orders
 * liveries by category directory, then aircraft directory name, then title, then variation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace BellaRia
{
    public class Livery : IComparable<Livery>
    {
        public List<string> acdata;

        public string atcAirline = "";
        public string atcParkingTypes = "";
        public DirectoryInfo aircraftdir;
        public string title;
        public string textureName;
        public string panelName;
        public string thumbnailName;

        private string textureDirectory;
        public string thumbFile;
        public string uiVariation = "";
        public string uiType = "";
        public string atcid;
        public double wingSpan;
        public bool hasPanel;

        public string category;
        public string categoryDir = "";

        public Livery(DirectoryInfo aircraftdir)
        {
            title = "";
            this.aircraftdir = aircraftdir;
            acdata = new List<string>();
            atcid = null;
            textureName = null;
            panelName = null;
            thumbnailName = null;
            // The category is the name of the directory that holds the aircraft directory.
            categoryDir = aircraftdir.Parent.Name;
        }

        public bool hasTextureDirectory() {
            if (textureName == null) return false;
            return Directory.Exists(getTextureDirectory());
        }

        public bool hasThumbnailFile()
        {
            // Returns false without touching the disk when no cached path, thumbnail name or
            // texture name could give a path; otherwise checks whether the resolved file exists.
            if (thumbFile == null && (thumbnailName == null || thumbnailName.Length == 0) && textureName == null) return false;
            return File.Exists(getThumbnailFile());
        }

        /// <summary>
        /// The result is cached in thumbFile. A non-empty thumbnailName is taken relative to the
        /// aircraft directory; otherwise the name falls back to thumbnail.jpg in the texture
        /// directory. For example, with textureName "A" the path is
        /// &lt;aircraftdir&gt;/texture.A/thumbnail.jpg.
        /// </summary>
        public string getThumbnailFile() {
            if (thumbFile == null)
            {
                if (thumbnailName != null && thumbnailName.Length > 0)
                {
                    thumbFile = Path.GetFullPath(aircraftdir.FullName + Path.DirectorySeparatorChar + thumbnailName);
                } else
                {
                    // Some aircrafts do not come with thumbnail names. Let's just go for the standard naming convention.
                    thumbFile = getTextureDirectory() + Path.DirectorySeparatorChar + "thumbnail.jpg";
                }
            }            
            return thumbFile;

        }

        /// <summary>
        /// textureName must be set before the first call. An empty name gives "texture" and "X"
        /// gives "texture.X". Because the value is cached, later changes to textureName have no
        /// effect.
        /// </summary>
        public string getTextureDirectory() { // get the first texture directory
            if (textureDirectory == null)
            {
                
                textureDirectory = aircraftdir.FullName + Path.DirectorySeparatorChar + "texture";

                if (textureName.Length > 0)
                {
                    textureDirectory = textureDirectory + "." + textureName;
                }
            }
            return textureDirectory;
        }

        /// <summary>
        /// Fields are lowercased but the filter is not, so a filter only matches if the caller has
        /// already lowercased it. A null or empty filter matches every livery.
        /// </summary>
        public bool ApplyFilter(string filter)
        {
            if (filter == null || filter.Length == 0) return true;
            if (this.title.ToLower().Contains(filter)) return true;
            if (this.uiVariation.ToLower().Contains(filter)) return true;
            if (this.aircraftdir.Name.ToLower().Contains(filter)) return true;
            return false;
        }

        /// <summary>
        /// Falls back to reference equality, so two Livery objects with identical fields are not
        /// equal; GetHashCode matches this.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            Livery objAsLivery = obj as Livery;
            if (objAsLivery == null)
                return false;
            else
                return base.Equals(objAsLivery);
        }

        public override int GetHashCode()
        {
            
            return base.GetHashCode();
        }

        /// <summary>
        /// Each key is compared only when all earlier keys are equal. A null title or uiVariation
        /// in this object throws on comparison.
        /// </summary>
        public int CompareTo(Livery compareLivery)
        {
            // A null value means that this object is greater.
            if (compareLivery == null)
            {
                return 1;
            } else
            {
                int res = this.categoryDir.CompareTo(compareLivery.categoryDir);
                if (res == 0)
                {
                    res = this.aircraftdir.Name.CompareTo(compareLivery.aircraftdir.Name);
                }
                if (res == 0)
                {
                    res = this.title.CompareTo(compareLivery.title);
                }
                if (res == 0)
                {
                    res = this.uiVariation.CompareTo(compareLivery.uiVariation);
                }
                return res;
            }
        }

    }
}
