/*
 * Holds one simobjects configuration entry: AddLine collects Title, Path, Active and Required from
 * the lines after an entry header until the next header, elements sort by Package, and
 * WriteToSimObjectsCfg writes one [Entry.N] block.
 */
namespace BellaRia {
	using System;
	using System.Collections.Generic;
	using System.IO;

	/////////////////////////////////////////////
	// data class represeting a simobject element
	/////////////////////////////////////////////
	public class SimObjectElement : IComparable<SimObjectElement> {
		public string Package;
		public string Title;
		public string Path;
		public bool Active;
		public bool Required;
		public AddonPackage packageRef;
		public AddonComponent componentRef;

		private List<string> body = new List<string> ();

		//////////////////////
		// constructor
		//////////////////////
		public SimObjectElement (string package) {
			this.Package = package;
		}

		/////////////////////////////
		// add text line to section
		/////////////////////////////
		public bool AddLine (string line) {
			// Only an untrimmed leading '[' ends the section, so an indented header is read as a
			// body line.
			if (line == null || (!line.Trim ().StartsWith ("//") && line.StartsWith ("["))) {
				return false;
			}

			this.body.Add (line);

			// title
			if (line.ToLower ().StartsWith ("Title".ToLower ()))
				this.Title = line.Split ('=') [1].Trim ();

			// path
			if (line.ToLower ().StartsWith ("Path".ToLower ()))
				this.Path = line.Split ('=') [1].Trim ();

			// Active
			if (line.ToLower ().StartsWith ("Active".ToLower ())) {
				string val = line.Split ('=') [1].Trim ();
				// Any value starting with true, in any case, counts as true; everything else,
				// including an empty value, as false.
				if (val != null && val.ToLower ().StartsWith ("true")) {
					this.Active = true;
				} else {
					this.Active = false;
				}
			}

			// Required
			if (line.ToLower ().StartsWith ("Required".ToLower ())) {
				string val = line.Split ('=') [1].Trim ();
				if (val != null && val.ToLower ().StartsWith ("true")) {
					this.Required = true;
				} else {
					this.Required = false;
				}
			}

			return true;
		}

		////////////////////////////////////
		// compare two simobject elements by package
		////////////////////////////////////
		int IComparable<SimObjectElement>.CompareTo (SimObjectElement other) {
			// Orders by Package only, using the culture-sensitive string comparison.
			return Package.CompareTo (other.Package);
		}

		//////////////
		// write one SimObject to simobject.cfg file
		//////////////
		public void WriteToSimObjectsCfg (StreamWriter writer, int index) {
			writer.WriteLine ("[Entry." + index + "]");
			writer.WriteLine ("Title=" + Title);
			writer.WriteLine ("Path=" + Path);
			// Flags are always written in upper case, and Title and Path are written even when
			// null, leaving an empty value.
			writer.WriteLine ("Active=" + (Active ? "TRUE" : "FALSE"));
			writer.WriteLine ("Required=" + (Required ? "TRUE" : "FALSE"));
		}
	}
}
