/*
 * Rebuilds the runway database from a comma-separated runways file that the user chooses. The
 * click handler clears rwDB, then for each line adds one runway record. It either creates an
 * airport from that runway's position or raises the stored airport's longest runway length. Writes
 * are grouped into transactions that are committed and reopened in batches, with a final commit in
 * finally. The text box shows the running runway count every 500 runways, and the constructor
 * shows the count already in the database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace BellaRia.Database
{
    public class MakerwysImporter : Form
    {
        private Button bImport;
        private TextBox tbRwys;
        private Label label1;
        private Definitions profile = Definitions.Instance;
        private Button bClose;
        private IContainer components = null;

        public MakerwysImporter()
        {
            InitializeComponent();
            // Shows the runway count before any import.
            tbRwys.Text = "" + profile.rwDB.GetNumberOfRunways();
        }

        private void bImport_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "Please select the MAKERWYS file \"runways.csv\":";
            dlg.FileName = "runways.csv";
            dlg.Filter = "CSV files (*.csv)|*.csv";
            dlg.FilterIndex = 2;
            // The dialog starts in the directory of the fsx process path for FSX and FSX_SE, and
            // of the prepar3d path for any other simulator. It is set only if that file exists.
            if (MainDialog.Instance.actualSim == SIMULATOR.FSX || MainDialog.Instance.actualSim == SIMULATOR.FSX_SE)
            {
                FileInfo fsx = new FileInfo(profile.GetProcessPath("fsx"));
                if (fsx.Exists)
                    dlg.InitialDirectory = fsx.DirectoryName;
            }
            else
            {
                FileInfo p3d = new FileInfo(profile.GetProcessPath("prepar3d"));
                if (p3d.Exists)
                    dlg.InitialDirectory = p3d.DirectoryName;
            } 
            dlg.Multiselect = false;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Cursor = Cursors.WaitCursor;
                // The old data is cleared before the file is read, so a failed import leaves only
                // the runways committed before the failure.
                profile.rwDB.ClearDatabase();
                var file = new FileInfo(dlg.FileName);
                try
                {
                    var streamReader = new StreamReader(dlg.FileName, Encoding.Default, true);
                    string line;
                    List<string> airp = new List<string>();
                    AirportInformation airport;
                    profile.rwDB.BeginTransaction();
                    int counter = 0;
                    int count = 0;
                    while ((line = streamReader.ReadLine()) != null)
                    {
                        // The fields used are 0 ICAO, 2 latitude, 3 longitude, 4 altitude, 5
                        // heading and 6 length. Lines with fewer than seven fields are skipped.
                        string[] strarr = line.Split(',');
                        if (strarr.Length < 7)
                            continue;

                        string icao = strarr[0].Trim().ToUpper();
                        // The length is parsed as an integer in the current culture. A value that
                        // doesn't parse throws, which ends the import at this line through the
                        // catch block.
                        int distance = int.Parse(strarr[6]);
                        // rwnum is the heading divided by ten and truncated, so 273.4 gives 27 and
                        // 95 gives 9.
                        RunwayInformation runway = new RunwayInformation
                        {
                            icao = icao,
                            latitude = Convert.ToDouble(decimal.Parse(strarr[2], profile.numberFormat)),
                            longitude = Convert.ToDouble(decimal.Parse(strarr[3], profile.numberFormat)),
                            heading = Convert.ToDouble(decimal.Parse(strarr[5], profile.numberFormat)),
                            rwnum = (int)(decimal.Parse(strarr[5], profile.numberFormat) / 10)
                        };
                        count++;
                        profile.rwDB.AddRunway(runway);
                        // Every 500th runway updates the count box, and DoEvents lets the window
                        // repaint during the long loop.
                        if(count % 500 == 0)
                        {
                            tbRwys.Text = "" + count;
                            Application.DoEvents();
                        }
                        airport = profile.rwDB.GetAirport(icao);
                        if (airport != null)
                        {
                            // The airport keeps the longest runway length seen, and only a longer
                            // runway triggers an update.
                            if (distance > airport.rwlength)
                            {
                                airport.rwlength = distance;
                                profile.rwDB.UpdateAirport(airport);
                            }
                        }
                        else
                        {
                            // A new airport takes the position of its first runway in the file and
                            // its altitude from field 4.
                            airport = new AirportInformation
                            {
                                latitude = runway.latitude,
                                longitude = runway.longitude,
                                altitude = Convert.ToDouble(decimal.Parse(strarr[4], profile.numberFormat)),
                                icao = icao,
                                rwlength = distance
                            };
                            airp.Add(airport.icao);
                            profile.rwDB.AddAirport(airport);
                            counter++;
                        }
                        // Each line adds one to the tally, and a new airport adds one more. A
                        // batch commits once the tally reaches 498, for example after 249 lines
                        // that each open a new airport, and then a fresh transaction begins.
                        counter++;
                        if (counter >= 498)
                        {
                            counter = 0;
                            profile.rwDB.CommitTransaction();
                            profile.rwDB.BeginTransaction();
                        }
                    }
                    streamReader.Close();
                }
                catch (Exception ex)
                {
                    profile.logIt("Import failed: " + ex.Message);
                    profile.logIt("Import failed: " + ex.StackTrace);
                    MessageBox.Show("Import failed: " + ex.Message, "BellaRia");
                }
                finally
                {
                    // Commits whatever the current transaction holds, whether the loop finished or
                    // threw.
                    profile.rwDB.CommitTransaction();
                }
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MakerwysImporter));
            this.bImport = new System.Windows.Forms.Button();
            this.tbRwys = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.bClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // bImport
            // 
            this.bImport.Location = new System.Drawing.Point(51, 24);
            this.bImport.Name = "bImport";
            this.bImport.Size = new System.Drawing.Size(155, 44);
            this.bImport.TabIndex = 0;
            this.bImport.Text = "Import MAKERWYS data";
            this.bImport.UseVisualStyleBackColor = true;
            this.bImport.Click += new System.EventHandler(this.bImport_Click);
            // 
            // tbRwys
            // 
            this.tbRwys.Location = new System.Drawing.Point(180, 90);
            this.tbRwys.Name = "tbRwys";
            this.tbRwys.ReadOnly = true;
            this.tbRwys.Size = new System.Drawing.Size(56, 20);
            this.tbRwys.TabIndex = 22;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 93);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(162, 13);
            this.label1.TabIndex = 21;
            this.label1.Text = "Number of runways in database: ";
            // 
            // bClose
            // 
            this.bClose.Location = new System.Drawing.Point(99, 130);
            this.bClose.Name = "bClose";
            this.bClose.Size = new System.Drawing.Size(75, 23);
            this.bClose.TabIndex = 25;
            this.bClose.Text = "Close";
            this.bClose.UseVisualStyleBackColor = true;
            this.bClose.Click += new System.EventHandler(this.bClose_Click);
            // 
            // MakerwysImporter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(262, 172);
            this.Controls.Add(this.bClose);
            this.Controls.Add(this.tbRwys);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bImport);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MakerwysImporter";
            this.Text = "Importer";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private void bClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

    }
}
