/*
 * Holds what is read from an add-ons configuration file and from the add-on XML of each package.
 * AddOnConfig keeps the file name and encoding together with growing lists of packages and
 * discovery paths. An AddonPackage takes the file's lines one at a time through AddLine until a
 * section header ends it. AddOnXml and AddonComponent are shaped for XmlSerializer, and their
 * XmlIgnore fields carry links that are not part of the XML.
 */
namespace BellaRia {
	using System.Collections.Generic;
	using System.Text;
	using System.Xml.Serialization;

	///////////////////////////////////////////////////////
	// data class representing one add-ons.cfg file       //
	///////////////////////////////////////////////////////
	public class AddOnConfig {
		public string filename;
		public Encoding fileEncoding;
		public List<AddonPackage> packages = new List<AddonPackage> ();
		public List<DiscoveryPath> discoveryPaths = new List<DiscoveryPath> ();

		public AddOnConfig (string filename, Encoding fileEncoding) {
			this.filename = filename;
			this.fileEncoding = fileEncoding;
		}
	}

	///////////////////////////////////////////////////////
	// data class representing a [Package.N] of add-ons.cfg //
	///////////////////////////////////////////////////////
	public class AddonPackage {
		public string name;
		public string Title;
		public string Path;
		/// <summary>
		/// Defaults to true, so a package with no "active" line counts as active.
		/// </summary>
		public bool Active = true;
		public bool Required;
		public int index;
		public AddOnXml addonXml;

		/// <summary>
		/// The line argument is not used, and the fields keep their defaults until AddLine fills
		/// them.
		/// </summary>
		public AddonPackage (string line) {
		}

		/////////////////////////////
		// add text line to config //
		/////////////////////////////
		public bool AddLine (string line) {
			// A section header ends this package, as in DiscoveryPath.
			if (line == null || (!line.Trim ().StartsWith ("//") && line.StartsWith ("["))) {
				// False tells the caller that this package is complete; a null line or a line
				// starting with "[" belongs to no key.
				return false;
			}
			int eq = line.IndexOf ('=');
			// A line with no '=' is skipped but keeps the package open.
			if (eq < 0)
				return true;
			// Keys are trimmed and compared in lower case, so " Title = My Scenery" gives key
			// "title" and value "My Scenery"; unknown keys are ignored.
			string key = line.Substring (0, eq).Trim ().ToLower ();
			string value = line.Substring (eq + 1).Trim ();
			if (key == "path")
				this.Path = value;
			if (key == "title")
				this.Title = value;
			if (key == "active")
				this.Active = value.ToLower () == "true";
			if (key == "required")
				this.Required = value.ToLower () == "true";
			return true;
		}
	}

	///////////////////////////////////////////////////////
	// add-on.xml of an add-on package                    //
	///////////////////////////////////////////////////////
	[XmlRoot ("SimBase.Document")]
	public class AddOnXml {
		[XmlElement ("AddOn.Name")]
		public string addonName;

		[XmlElement ("AddOn.Component")]
		public List<AddonComponent> components;

		/// <summary>
		/// XmlSerializer does not fill the XmlIgnore fields, so they stay null or zero unless
		/// assigned.
		/// </summary>
		[XmlIgnore]
		public AddonPackage package;

		[XmlIgnore]
		public string path;
	}

	///////////////////////////////////////////////////////
	// one <AddOn.Component> of add-on.xml                //
	///////////////////////////////////////////////////////
	public class AddonComponent {
		public string Category;
		public string Path;
		public string Name;
		public string Layer;

		[XmlIgnore]
		public AddonPackage package;
		[XmlIgnore]
		public int index;
		[XmlIgnore]
		public int configIndex;
		[XmlIgnore]
		public bool active;
		[XmlIgnore]
		public SceneryElement eleRef;
	}
}
