/*
 * Builds the list of scenery entries and add-on packages for Prepar3D v4. The constructor locates
 * the per-user and common data folders and the simulator install. ReadSceneryCfgs then reads
 * scenery.cfg sections into sections, reads the user and common add-ons.cfg files into
 * configfiles, drops packages whose path was already seen, loads each package's add-on.xml to turn
 * its scenery components into more sections, and finally sorts sections. GetEncoding picks the
 * text encoding for each config file before it is read.
 */
namespace BellaRia {

	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Windows.Forms;
	using System.Xml.Serialization;

	///////////////////////////
	// scenery config file scanner
	//////////////////////////
	public class SceneryFinder {
		/// <summary>
		/// Scenery entries from scenery.cfg and from add-on.xml scenery components, highest layer
		/// first after ReadSceneryCfgs.
		/// </summary>
		public List<SceneryElement> sections = new List<SceneryElement> ();
		/// <summary>
		/// Index 0 is the user add-ons.cfg and index 1 the common one; components remember this
		/// position as configIndex.
		/// </summary>
		public List<AddOnConfig> configfiles = new List<AddOnConfig> ();

		private string ProgramDataFolder;
		private string AppDataRoamingFolder;
		/// <summary>
		/// Stays null when ActivateSim finds no Prepar3D.cfg, no SetupPath registry value or no
		/// existing install folder.
		/// </summary>
		private Simulator mySim;

		/// <summary>
		/// Highest Layer found in scenery.cfg, -1 when none; add-on.xml components without a layer
		/// are each put one above it, so with 120 two such components get 121 and 122.
		/// </summary>
		public int maxLayer = -1;

		//constructor
		public SceneryFinder () {
			ActivateSim ();
		}

		///////////////////////////
		// Path to simulator
		///////////////////////////
		public string PathToSimulator {
			get {
				return this.mySim.SimDirectory;
			}
		}

		//////////////////////////
		// read scenery.cfg files
		//////////////////////////
		public void ReadSceneryCfgs () {
			string filename = "";

			// Any exception ends the rest of the read silently, leaving sections and configfiles
			// partly filled.
			try {
				this.sections.Clear ();
				this.configfiles.Clear ();
				this.maxLayer = -1;

				// for scenery.cfgs (none add-on.xml)
				filename = Path.Combine (ProgramDataFolder, "scenery.cfg");
				AddOnConfig config = new AddOnConfig (filename, this.GetEncoding (filename));

				// The true argument lets a byte order mark override the detected encoding.
				using (StreamReader streamReader = new StreamReader (config.filename, config.fileEncoding, true)) {
					string line = streamReader.ReadLine ();
					while (line != null) {
						bool readNextLine = true;

						// The header line becomes the element's Package; lines before the first
						// header are skipped.
						if (line != null && line.Trim ().StartsWith ("[")) {
							// create new section
							SceneryElement s = new SceneryElement (PARENT.SCENERYCFG, line);
							while ((line = streamReader.ReadLine ()) != null) {
								// AddLine returns false on the next header; that header stays in
								// line and readNextLine is cleared so the outer loop starts the
								// next section from it instead of reading past it.
								if (!s.AddLine (line)) {
									if (s.Title == null) {
										s.Title = s.Local;
									}
									this.sections.Add (s);
									readNextLine = false;
									break;
								}
							}

							// End of file inside a section: the last section still has to be added
							// here.
							if (line == null) {
								if (s.Title == null) {
									s.Title = s.Local;
								}
								this.sections.Add (s);
							}
						}
						if (readNextLine)
							line = streamReader.ReadLine ();
					}
				}

				// evaluate maxlayer
				foreach (SceneryElement el in this.sections) {
					// Sections without a Layer line keep -1 and never raise the maximum.
					if (el.Layer > this.maxLayer)
						this.maxLayer = el.Layer;
				}

				// for add-ons.cfgs (user) 6.3.3
				filename = Path.Combine (AppDataRoamingFolder, "add-ons.cfg");
				config = new AddOnConfig (filename, this.GetEncoding (filename));

				List<string> directories = new List<string> ();
				if (File.Exists (filename)) {
					using (StreamReader streamReader = new StreamReader (config.filename, config.fileEncoding, true)) {
						string line = streamReader.ReadLine ();
						while (line != null) {
							bool readNextLine = true;

							// In the user file every bracketed header starts a package, and the
							// package name is the last folder of its Path, e.g. D:\Addons\Field
							// gives Field.
							if (line != null && line.Trim ().StartsWith ("[")) {
								// create new AddonPackage
								AddonPackage p = new AddonPackage ("");
								while ((line = streamReader.ReadLine ()) != null) {
									if (!p.AddLine (line)) {
										DirectoryInfo d = new DirectoryInfo (p.Path);
										p.name = d.Name;
										directories.Add (p.Path.ToUpper ());
										config.packages.Add (p);
										readNextLine = false;
										break;
									}
								}
								if (line == null) {
									DirectoryInfo d = new DirectoryInfo (p.Path);
									p.name = d.Name;
									directories.Add (p.Path.ToUpper ());
									config.packages.Add (p);
								}
							}
							if (readNextLine)
								line = streamReader.ReadLine ();
						}
					}
				}

				// remove double files
				List<string> checkFiles = new List<string> ();
				List<AddonPackage> removeThem = new List<AddonPackage> ();
				// Duplicate removal keeps the first package with a given Path; the comparison is
				// exact and case-sensitive.
				foreach (AddonPackage el in config.packages) {
					if (checkFiles.Contains (el.Path)) {
						removeThem.Add (el);
					} else {
						checkFiles.Add (el.Path);
					}
				}
				foreach (AddonPackage el in removeThem) {
					config.packages.Remove (el);
				}
				removeThem.Clear ();

				this.configfiles.Add (config);


				// for add-ons.cfg (programdata)
				filename = Path.Combine (ProgramDataFolder, "add-ons.cfg");
				config = new AddOnConfig (filename, this.GetEncoding (filename));

				if (File.Exists (filename)) {
					using (StreamReader streamReader = new StreamReader (config.filename, config.fileEncoding, true)) {
						string line = streamReader.ReadLine ();
						while (line != null) {
							// In this file only [Package...] headers start packages and
							// [DiscoveryPath...] headers start discovery paths; other sections are
							// skipped by the outer loop.
							bool readNextLine = true;

							// get AddonPackages
							if (line != null && line.Trim ().ToLower ().StartsWith ("[Package".ToLower ())) {
								// create new AddonPackage
								AddonPackage p = new AddonPackage ("");
								while ((line = streamReader.ReadLine ()) != null) {
									if (!p.AddLine (line)) {
										if (p.Title == null) {
											// package name to path as backup
											DirectoryInfo d = new DirectoryInfo (p.Path);
											p.name = d.Name;
											directories.Add (p.Path.ToUpper ());
										} else {
											// package name == component name (Title from add-ons.cfg not from add-on.xml)
											p.name = p.Title;
										}
										config.packages.Add (p);
										readNextLine = false;
										break;
									}
								}

								if (line == null) {
									// component name from path
									if (p.Title == null) {
										DirectoryInfo d = new DirectoryInfo (p.Path);
										p.name = d.Name;
									} else {
										// package name == component name (Title from add-ons.cfg not from add-on.xml)
										p.name = p.Title;
									}
									directories.Add (p.Path.ToUpper ());
									config.packages.Add (p);
								}
							}

							// get DiscoveryPaths
							if (line != null && line.Trim ().ToLower ().StartsWith ("[DiscoveryPath".ToLower ())) {
								// create new DiscoveryPath
								DiscoveryPath d = new DiscoveryPath ();
								// Also reached in the same pass when the header that ended a
								// package block above is a DiscoveryPath header, because line is
								// not re-read in between.
								while ((line = streamReader.ReadLine ()) != null) {
									if (!d.AddLine (line)) {
										config.discoveryPaths.Add (d);
										readNextLine = false;
										break;
									}
								}
								if (line == null) {
									config.discoveryPaths.Add (d);
								}
							}
							if (readNextLine)
								line = streamReader.ReadLine ();
						}
					}
				}

				// remove double files
				foreach (AddonPackage el in config.packages) {
					// checkFiles still holds the user file's paths, so a common package with the
					// same Path as a user package is dropped and the user entry wins.
					if (checkFiles.Contains (el.Path)) {
						removeThem.Add (el);
					} else {
						checkFiles.Add (el.Path);
					}
				}
				foreach (AddonPackage el in removeThem) {
					config.packages.Remove (el);
				}
				this.configfiles.Add (config);

				// read Add-on.xml in every Path Directory
				int configIndex = 0;
				foreach (AddOnConfig cfg in this.configfiles) {
					foreach (AddonPackage package in cfg.packages) {
						filename = Path.Combine (package.Path, "add-on.xml");
						if (File.Exists (filename)) {
							// A failure in one add-on.xml skips only the rest of that package; the
							// outer loop goes on with the next package.
							try {
								XmlSerializer xmlSerializer = new XmlSerializer (typeof (AddOnXml));
								using (StreamReader reader = new StreamReader (filename)) {
									package.addonXml = (AddOnXml)xmlSerializer.Deserialize (reader);
									package.addonXml.package = package;
									package.addonXml.path = filename;

									if (package.addonXml.components == null)
										package.addonXml.components = new List<AddonComponent> ();

									// Components are numbered from 1 in file order; SceneryElement
									// ordering uses this index for components of the same package
									// on the same layer.
									int index = 1;
									foreach (AddonComponent c in package.addonXml.components) {
										c.package = package;
										c.index = index++;
										c.configIndex = configIndex;
										c.active = true;

										// compile scenery component to SceneryElement
										if (c.Category.ToLower ().Equals ("scenery")) {
											// Package is the add-on name, Title is the component
											// Name or else its Path, and Local is the component
											// path, which IsSceneryPathOK joins to the package
											// path because addonXml is set.
											SceneryElement simo = new SceneryElement (PARENT.ADDONXML, package.addonXml.addonName);
											if (c.Name != null) {
												simo.Title = c.Name;
											} else {
												simo.Title = c.Path;
											}
											simo.packageRef = package;
											simo.componentRef = c;
											c.eleRef = simo;
											simo.Local = c.Path;

											// layer in addon.xml
											if (c.Layer == null) {
												// no layer given - add on top
												simo.Layer = this.maxLayer + 1;
												this.maxLayer++;
											} else {
												// A non-numeric Layer throws here; the catch below
												// then ends that package's remaining components.
												simo.Layer = int.Parse (c.Layer);
											}

											simo.Active = true;
											simo.Required = package.Required;

											this.sections.Add (simo);
										}
									}
								}
							} catch {
							}
						}
					}
					configIndex++;
				}

				// order sections by layer, addon.xml and scenery.cfgs + scenery index in adon.xml
				this.sections.Sort ();
				this.sections.Reverse ();
			} catch {
			}
		}

		//////////////////////////////////
		// detect encoding of a textfile
		/////////////////////////////////
		public System.Text.Encoding GetEncoding (String filename) {
			// A missing file yields Encoding.Default without opening anything.
			if (!File.Exists (filename))
				return System.Text.Encoding.Default;

			using (FileStream file = File.OpenRead (filename)) {
				Ude.CharsetDetector cdet = new Ude.CharsetDetector ();
				cdet.Feed (file);
				cdet.DataEnd ();

				// check for common encodings
				if (cdet.Charset != null) {
					switch (cdet.Charset) {
						case "ASCII":
							return System.Text.Encoding.UTF8;
						case "UTF-8":
							return System.Text.Encoding.UTF8;
						case "UTF-16LE":
							return System.Text.Encoding.Unicode;
						case "UTF-16BE":
							return System.Text.Encoding.BigEndianUnicode;
						case "UTF-32LE":
						case "UTF-32BE":
							// Encoding.UTF32 is little-endian; a big-endian file decodes correctly
							// only through the BOM detection enabled in the readers.
							return System.Text.Encoding.UTF32;
						default:
							return System.Text.Encoding.Default;
					}
				}
				return System.Text.Encoding.Default;
			}
		}

		//////////////////////////////////
		// activation of one simulator
		//////////////////////////////////
		private void ActivateSim () {
			// Prepar3D - path to simulator
			string lmInfo = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData), "Lockheed Martin");
			string p3dV4folder = Path.Combine (lmInfo, "Prepar3D v4");
			// The folders are set even when no simulator is found, so ReadSceneryCfgs can still
			// locate its config files.
			this.AppDataRoamingFolder = p3dV4folder;

			string p3dV4foldercommon = Path.Combine (Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.CommonApplicationData), "Lockheed Martin"), "Prepar3D v4");
			this.ProgramDataFolder = p3dV4foldercommon;

			string pathPrepar3dConfig = Path.Combine (p3dV4folder, "Prepar3D.cfg");
			if (File.Exists (pathPrepar3dConfig)) {
				// get core data
				Microsoft.Win32.RegistryKey hklm = Microsoft.Win32.RegistryKey.OpenBaseKey (Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64);
				hklm = hklm.OpenSubKey (@"SOFTWARE\Lockheed Martin\Prepar3D v4");
				object lminstallPath = null;
				if (hklm != null) {
					lminstallPath = hklm.GetValue ("SetupPath", null);
				}

				if (lminstallPath != null) {
					if (Directory.Exists (lminstallPath.ToString ())) {
						// create activated simulator
						this.mySim = new Simulator (SIMULATOR.P3D_V4, lminstallPath.ToString (), pathPrepar3dConfig);
					}
				}
			}
		}
	}
}
