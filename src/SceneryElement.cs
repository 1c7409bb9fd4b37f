namespace BellaRia {
	using System;
	using System.Collections.Generic;
	using System.IO;

	/////////////////////////////////////////////
	// data class represeting a scenery.element //
	/////////////////////////////////////////////
	public class SceneryElement : IComparable<SceneryElement> {
		/// <summary>
		/// Used in CompareTo to rank elements of the same layer by their source, add-on.xml or
		/// scenery.cfg.
		/// </summary>
		public PARENT parent;
		public string Package;
		public string Title;
		public string Local;
		public string Texture_ID;
		public bool Active;
		public bool Required;
		public int Layer;
		public int numFiles;
		public double sizeMbyte;
		public AddonPackage packageRef;
		public AddonComponent componentRef;

		private List<string> body = new List<string> ();
		private bool isPathOK;
		public bool pathScanned;
		public string sceneryPath;

		///////////////////////////////////
		// constructor
		///////////////////////////////////
		public SceneryElement (PARENT parent, string package) {
			this.parent = parent;
			this.Package = package;
			// Stays -1 when no Layer line is seen, so such elements sort below every real layer.
			this.Layer = -1; // not defined in f.i. scenery.cfg
		}

		/////////////////////////////
		// add text line to config //
		/////////////////////////////
		public bool AddLine (string line) {
			// Returns false on null or on a non-indented header line, which tells the caller the
			// section is complete.
			if (line == null || (!line.Trim ().StartsWith ("//") && line.StartsWith ("["))) {
				return false;
			}

			// Every accepted line is kept, including comment lines and unknown keys.
			this.body.Add (line);

			// title
			if (line.ToLower ().StartsWith ("Title".ToLower ()))
				this.Title = line.Split ('=') [1].Trim ();

			// local
			if (line.ToLower ().StartsWith ("Local".ToLower ()))
				this.Local = line.Split ('=') [1].Trim ();

			// remote
			if (line.ToLower ().StartsWith ("Remote".ToLower ()) && this.Local == null)
				this.Local = line.Split ('=') [1].Trim ();

			// texture
			if (line.ToLower ().StartsWith ("Texture_ID".ToLower ()) && this.Local == null)
				this.Texture_ID = line.Split ('=') [1].Trim ();

			// Active
			if (line.ToLower ().StartsWith ("Active".ToLower ())) {
				string val = line.Split ('=') [1].Trim ();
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

			// layer
			if (line.ToLower ().StartsWith ("Layer".ToLower ()))
				this.Layer = int.Parse (line.Split ('=') [1].Trim ());

			return true;
		}

		/// <summary>
		/// The result is cached after the first call, so later changes to Local or packageRef take
		/// no effect. An element with a null Local is never cached and always returns false.
		/// </summary>
		public bool IsSceneryPathOK (string PathToSimulator) {
			// no scenery path at all
			if (this.Local == null) {
				return false;
			}

			// already called - return cached isPathOK
			if (pathScanned)
				return this.isPathOK;

			// first time
			this.pathScanned = true;
			// Reset before the try, so an exception while probing the folders leaves the answer
			// false.
			this.isPathOK = false;

			try {
				// If neither branch below sets a path, DirectoryInfo on the empty string throws
				// and the catch leaves the result false.
				this.sceneryPath = "";

				// path from package in add-ons.cfg
				if (packageRef != null && packageRef.addonXml != null) {
					if (packageRef.Path != null)
						this.sceneryPath = Path.Combine (packageRef.Path, Local);
				} else {
					// path from scenerey.cfg
					if (!Path.IsPathRooted (Local)) {
						if (PathToSimulator != null)
							sceneryPath = Path.Combine (PathToSimulator, Local);
					} else {
						sceneryPath = Local;
					}
				}

				// test sceneryPath exists and contains bgl files
				DirectoryInfo di = new DirectoryInfo (sceneryPath);
				// A "scenery" subfolder is checked first. If it has no .bgl files, the folder
				// itself is checked as a fallback.
				if (di.Exists) {
					// test if folder scenery exists in the to be tested folder
					foreach (DirectoryInfo sub in di.GetDirectories ()) {
						if (sub.Name.ToLower ().Equals ("scenery")) {
							// test if bgl exists in folder scenery
							if (sub.GetFiles ("*.bgl").Length > 0)
								this.isPathOK = true;
							break; // break the loop because scenery sub folder was found (only one scenrey folder is allowed)
						}
					}

					// if scenrey sub folder was not found before then test path itsef for bgls
					if (this.isPathOK == false) {
						if (di.GetFiles ("*.bgl").Length > 0)
							this.isPathOK = true;
					}
				}
			} catch { }

			return isPathOK;
		}

		////////////////////////////////////
		// compare two scenery elements
		////////////////////////////////////
		int IComparable<SceneryElement>.CompareTo (SceneryElement other) {
			// Equal layers are ranked by source first. Within add-on.xml, components of the same
			// package go by component index, otherwise by package index.
			if (this.Layer == other.Layer) {
				// if same layer then order by [package] ([addon] < [scenery.cfg]) 
				if (this.parent == other.parent) {
					// within same parent order by package order or by component index
					if (this.parent == PARENT.ADDONXML) {
						// This needs packageRef and componentRef on both elements, which only
						// add-on.xml elements have set.
						return (this.packageRef.Equals (other.packageRef)) ? this.componentRef.index.CompareTo (other.componentRef.index) : this.packageRef.index.CompareTo (other.packageRef.index);
					}
				}
				// The sign is negated so that the parent with the higher enum value sorts first.
				return -1 * this.parent.CompareTo (other.parent);
			}

			return this.Layer.CompareTo (other.Layer);
		}

		////////////////////////////////////
		// make value to 3 digit string
		////////////////////////////////////
		public string make3Digits (int val) {
			// Pads with zeros to 3 digits, for example 7 becomes "007" and 42 becomes "042".
			// Values of 1000 or more and negative values are left unpadded.
			string s = "" + val;
			if (val < 10) {
				s = "00" + s;
			} else if (val < 100) {
				s = "0" + s;
			}
			return s;
		}

		////////////////////////////////////
		// toString
		////////////////////////////////////
		public override string ToString () {
			return Title;
		}
	}
}
