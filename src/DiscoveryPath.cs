/*
 * Holds one [DiscoveryPath.N] block of add-ons.cfg: AddLine is fed the lines after the header
 * until it returns false at the next header, and WriteToAddonsCfg writes the keys back under a
 * given index.
 */
namespace BellaRia {
	using System;
	using System.IO;

	/////////////////////////////////////////////
	// data class represeting a discovery.path //
	/////////////////////////////////////////////
	public class DiscoveryPath {
		public string Title;
		public string Path;
		public string Type;
		public string Active;

		/////////////////////////////
		// add text line to config //
		/////////////////////////////
		public bool AddLine (string line) {
			// Only an untrimmed leading '[' ends the block; keys match by case-insensitive prefix,
			// and the value is the text between the first and second '=', so Path=a=b gives a.
			if (line == null || (!line.Trim ().StartsWith ("//") && line.StartsWith ("["))) {
				return false;
			}

			if (line.ToLower ().StartsWith ("Path".ToLower ()))
				this.Path = line.Split ('=') [1].Trim ();
			if (line.ToLower ().StartsWith ("Active".ToLower ()))
				this.Active = line.Split ('=') [1].Trim ();
			if (line.ToLower ().StartsWith ("Title".ToLower ()))
				this.Title = line.Split ('=') [1].Trim ();
			if (line.ToLower ().StartsWith ("Type".ToLower ()))
				this.Type = line.Split ('=') [1].Trim ();

			return true;
		}

		//////////////////////////////
		// write to AddonsCfg FIle
		//////////////////////////////
		public void WriteToAddonsCfg (StreamWriter writer, int index) {
			writer.WriteLine ("[DiscoveryPath." + index + "]");
			writer.WriteLine ("Path=" + this.Path);
			if (this.Title != null && this.Title.Length > 0) {
				writer.WriteLine ("Title=" + this.Title);
			}

			if (this.Type != null && this.Type.Length > 0) {
				writer.WriteLine ("Type=" + this.Type);
			}

			// Active is written even when empty; only null omits it.
			if (this.Active != null) {
				writer.WriteLine ("Active=" + this.Active);
			}
		}
	}
}
