// scan all livery directories in simObjects
namespace BellaRia {

	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Windows.Forms;
	using Microsoft.Win32;

	/// <summary>
	/// scans aircraft files into livery data
	/// </summary>
	public class SimObjectFinder {
		/// <summary>
		/// Filled by ScanDirsRecursive and replaced with a new list on each Scan, so Scan must run
		/// before it is read.
		/// </summary>
		public List<Livery> liveryData;
		/// <summary>
		/// Both UI references are null in headless use; every use of them is guarded by a null
		/// check or reached only under one.
		/// </summary>
		private TreeView treeView1;
		private ProgressBar progressBar1;
		/// <summary>
		/// Stays null when ActivateSim finds no usable Prepar3D v4 installation.
		/// </summary>
		private Simulator mySim;
		private Definitions profile = Definitions.Instance;

		/// <summary>
		/// constructor for headless usage
		/// </summary>
		public SimObjectFinder () {
			this.treeView1 = null;
			this.progressBar1 = null;
			this.ActivateSim ();
		}

		/// <summary>
		/// constructor for use with a tree view and a progress bar
		/// </summary>
		/// <param name="treeView">treeView.</param>
		/// <param name="progressBar">progressBar.</param>
		public SimObjectFinder (TreeView treeView, ProgressBar progressBar) {
			this.treeView1 = treeView;
			this.progressBar1 = progressBar;
			this.ActivateSim ();
		}

		/// <summary>
		/// recursive scanning
		/// </summary>
		/// <param name="startPath">Start path.</param>
		private void ScanDirsRecursive (DirectoryInfo startPath) {
			string[] directories = null;

			//
			// check for aircraft config
			//
			string configPath = startPath.FullName + Path.DirectorySeparatorChar + "aircraft.cfg";
			// aircraft.cfg is preferred; sim.cfg is checked only when it is missing.
			if (!File.Exists (configPath)) {
				configPath = startPath.FullName + Path.DirectorySeparatorChar + "sim.cfg";
			}
			// A folder holding either config is a leaf: it becomes the only entry of directories
			// and is not searched deeper.
			if (File.Exists (configPath)) {
				directories = new string[1];
				directories [0] = startPath.FullName;
			} else {
				// Unreadable folders end this branch silently.
				try {
					// get directory list
					directories = System.IO.Directory.GetDirectories (startPath.FullName);
				} catch {
					// returns without error
					return;
				}
			}

			// dirs is the progress denominator for this level: with 4 subfolders the bar goes 25,
			// 50, 75, 100, and a leaf folder jumps straight to 100; nested calls overwrite the
			// value.
			int dirs = directories.Length;

			int count = 0;
			if (this.progressBar1 != null)
				this.progressBar1.Step = 1;

			foreach (string directory in directories) {
				// check for subrirectories
				DirectoryInfo info = new DirectoryInfo (directory);

				// set progress bar
				if (this.progressBar1 != null)
					this.progressBar1.Value = (100 * (++count)) / dirs;

				// configPath belongs to startPath, not to directory, so this holds only in the
				// leaf case (one iteration) and every other iteration recurses into a subfolder.
				if (File.Exists (configPath)) {
					try {
						if (Definitions.logSimo)
							profile.logIt ("aicraft config found: <" + configPath + ">");
						// read aircraft.cfg
						using (StreamReader streamReader = new StreamReader (configPath, System.Text.Encoding.Default, true)) {
							// read all lines
							string line;
							// All lines are read first and then parsed in a single pass.
							List<string> lines = new List<string> ();
							while ((line = streamReader.ReadLine ()) != null) {
								lines.Add (line);
							}

							#region read aircraft.cfg

							//
							// read and evaluate lines to livery
							//
							Livery currentLivery = null;
							string atype = null;
							bool processGeneral = false;

							List<Livery> addLiveries = new List<Livery> ();
							// Blank lines are ignored; each line starting with '[' closes the
							// current livery, a [fltsim header opens a new one, and [general] arms
							// reading of the first category line.
							foreach (string lin in lines) {
								if (lin.Trim ().Length == 0)
									continue;
								// add livery after variation if it exists
								if (currentLivery != null && lin.StartsWith ("[")) {
									// A livery is kept only when it named a texture and its
									// texture folder exists: texture=Blue needs texture.Blue, an
									// empty texture= needs the plain texture folder.
									if (currentLivery.textureName != null) {
										string _panelDir = "texture";
										if (currentLivery.textureName.Length > 0)
											_panelDir += "." + currentLivery.textureName;
										try {
											_panelDir = Path.Combine (currentLivery.aircraftdir.FullName, _panelDir);
											if (Directory.Exists (_panelDir)) {
												// hasPanel checks panel.<name>\panel.cfg when a
												// panel key was given, else panel\panel.cfg.
												currentLivery.hasPanel = (File.Exists (currentLivery.aircraftdir.FullName + Path.DirectorySeparatorChar + "panel" + ((currentLivery.panelName != null) ? "." + currentLivery.panelName : "") + Path.DirectorySeparatorChar + "panel.cfg"));
												addLiveries.Add (currentLivery);
											}
										} catch {
											profile.logIt ("Path error with texture <" + _panelDir + ">");
										}
									}
									currentLivery = null;
								}

								// new variation has been found - init
								if (lin.ToLower ().StartsWith ("[fltsim")) {
									currentLivery = new Livery (info);
								}

								// start gwtting aircraft category
								if (lin.ToLower ().StartsWith ("[general]")) {
									processGeneral = true;
								}

								// geneal category
								if (processGeneral && lin.ToLower ().StartsWith ("category")) {
									processGeneral = false;
									// Only the first category line after [general] is taken;
									// processGeneral is cleared so later ones are ignored.
									atype = lin.Substring (lin.IndexOf ("=") + 1).Trim ();
								}

								// getting variation data
								if (currentLivery != null) {
									// handle commments
									if (lin.StartsWith ("//"))
										continue;

									// Lines starting with // are dropped before this, so acdata
									// holds the trimmed header and every other line of the
									// variation.
									currentLivery.acdata.Add (lin.Trim ());

									// title
									if (lin.ToLower ().Trim ().StartsWith ("title")) {
										// Keys match by case-insensitive prefix on the trimmed
										// line, values are taken after the first '=', and quotes
										// are removed for file and folder names.
										currentLivery.title = lin.Substring (lin.IndexOf ("=") + 1).Trim ();
									}
									// texture directory
									if (lin.ToLower ().Trim ().StartsWith ("texture")) {
										currentLivery.textureName = lin.Substring (lin.IndexOf ("=") + 1).Replace ("\"", "").Trim ();
									}
									// panel
									if (lin.ToLower ().Trim ().StartsWith ("panel")) {
										currentLivery.panelName = lin.Substring (lin.IndexOf ("=") + 1).Replace ("\"", "").Trim ();
									}
									// thumbnailname
									if (lin.ToLower ().Trim ().StartsWith ("ui_thumbnailfile")) {
										currentLivery.thumbnailName = lin.Substring (lin.IndexOf ("=") + 1).Replace ("\"", "").Trim ();
									}
									// variation
									if (lin.ToLower ().Trim ().StartsWith ("ui_variation")) {
										currentLivery.uiVariation = lin.Substring (lin.IndexOf ("=") + 1).Replace ("\"", "").Trim ();
									}
									// atcid
									if (lin.ToLower ().Trim ().StartsWith ("atc_id") && !lin.ToLower ().Trim ().StartsWith ("atc_id_")) {
										// The second test keeps keys such as atc_id_color from
										// overwriting the registration.
										currentLivery.atcid = lin.Substring (lin.IndexOf ("=") + 1).Trim ();
									}
								}
							}

							// add latest livery after variation if it exists
							if (currentLivery != null) {
								if (currentLivery.textureName != null) {
									string _panelDir = "texture";
									if (currentLivery.textureName.Length > 0)
										_panelDir += "." + currentLivery.textureName;
									try {
										_panelDir = Path.Combine (currentLivery.aircraftdir.FullName, _panelDir);
										if (Directory.Exists (_panelDir)) {
											currentLivery.hasPanel = (File.Exists (currentLivery.aircraftdir.FullName + Path.DirectorySeparatorChar + "panel" + ((currentLivery.panelName != null) ? "." + currentLivery.panelName : "") + Path.DirectorySeparatorChar + "panel.cfg"));
											addLiveries.Add (currentLivery);
										}
									} catch {
										profile.logIt ("Path error with texture <" + _panelDir + ">");
									}
								}
								currentLivery = null;
							}

							// post process a livery
							foreach (Livery addLivery in addLiveries) {
								string info_text = "  " + addLivery.title;
								// Only airplane and helicopter categories, in any case, add
								// liveries; when a variation was kept but no category line was
								// found, atype is null and the resulting exception is logged
								// below, so the file adds none.
								if (atype.ToLower ().Equals ("airplane") || atype.ToLower ().Equals ("helicopter")) {
									// acceppt variation
									this.liveryData.Add (addLivery);
									info_text += " added";
								} else {
									// avoid static_pick etc.
									info_text += " irrelevant";
								}
								if (Definitions.logSimo)
									profile.logIt (info_text);
							}
							#endregion // read aircraft.cfg
						}
					} catch (Exception) {
						// Logged regardless of Definitions.logSimo.
						Definitions.Instance.logIt ("Error in aircraft configuration: " + configPath);
					}
				} else {
					// no aircraft config found - scan subdirectories
					this.ScanDirsRecursive (info);
				}
			}
		}

		/// <summary>
		/// initialize scanning of simOObjects folder pathes
		/// </summary>
		public void Scan () {
			// Each path is scanned recursively into a fresh liveryData, which is then sorted and,
			// with a tree view, shown.
			List<string> pathes = new List<string> ();

			// initialize directory list into pathes array
			this.mySim.GetSimObjectsPaths (pathes);

			if (Definitions.logSimo) {
				foreach (string s in pathes)
					profile.logIt ("Path to scan: <" + s + ">");
			}

			// scan all pathes recursively
			this.liveryData = new List<Livery> ();
			foreach (string path in pathes) {
				this.ScanDirsRecursive (new DirectoryInfo (path));
			}
			this.liveryData.Sort ();

			// set data to treeView
			if (this.treeView1 != null) {
				this.AddLiveriesToTreeList (null);
				// add and expand tree first node
				if (this.treeView1.Nodes.Count > 0) {
					this.treeView1.Nodes [0].Expand ();
				}
			}
		}

		/// <summary>
		/// add all fetched livery variations to the tree data structure
		/// </summary>
		private void AddLiveriesToTreeList (string filter) {
			// Rebuilds the tree from scratch: category folder, then aircraft folder name, then one
			// leaf per livery labelled title | ui_variation.
			this.treeView1.Nodes.Clear ();
			// add all variation to tree data
			foreach (Livery livery in this.liveryData) {
				if (livery.ApplyFilter (filter)) {
					bool categoryExists = false;
					foreach (TreeNode category in this.treeView1.Nodes) {
						// Nodes are matched by text, so aircraft folders with the same name in one
						// category share a node.
						if (category.Text.Equals (livery.categoryDir)) {
							categoryExists = true;

							bool aircraftExists = false;
							foreach (TreeNode aircraft in category.Nodes) {
								if (aircraft.Text.Equals (livery.aircraftdir.Name)) {
									aircraft.Nodes.Add (new TreeNode (livery.title + " | " + livery.uiVariation));
									aircraftExists = true;
								}
							}
							if (!aircraftExists) {
								TreeNode aircraft = new TreeNode (livery.aircraftdir.Name);
								aircraft.Nodes.Add (new TreeNode (livery.title + " | " + livery.uiVariation));
								category.Nodes.Add (aircraft);
							}
						}
					}
					// The first livery of a new category creates both the category and its
					// aircraft node.
					if (!categoryExists) {
						TreeNode aircraft = new TreeNode (livery.aircraftdir.Name);
						aircraft.Nodes.Add (new TreeNode (livery.title + " | " + livery.uiVariation));
						TreeNode category = new TreeNode (livery.categoryDir);
						category.Nodes.Add (aircraft);
						this.treeView1.Nodes.Add (category);
					}
				}
			}
		}

		/// <summary>
		/// initialize simulator
		/// </summary>
		private void ActivateSim () {
			// Prepar3D - path to simulator
			string appDataRoamingFolder = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData), "Lockheed Martin");
			// Same detection as in SceneryFinder, but only the simulator is kept; the data folders
			// are not stored.
			string p3dBaseFolder = Path.Combine (appDataRoamingFolder, "Prepar3D v4");

			string pathPrepar3dConfig = Path.Combine (p3dBaseFolder, "Prepar3D.cfg");
			// Without Prepar3D.cfg in the user roaming folder no simulator is created.
			if (File.Exists (pathPrepar3dConfig)) {
				// get core data
				RegistryKey hklm = RegistryKey.OpenBaseKey (RegistryHive.LocalMachine, RegistryView.Registry64);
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
