/*
 * Lets the user create camera observers for one airport runway and adjust the selected camera's
 * position, altitude, field of view and aspect ratio. Entering an ICAO code loads the airport's
 * runway points. Creating cameras turns the points of the chosen runway into labelled Observer
 * objects and hands them out through OnCreateObservers. Every adjustment changes the Observer held
 * in cbCameras in place and raises an event so a listener can refresh its view. Saving and
 * deleting go through the shared Definitions profile. currentAirport and currentRunways are filled
 * by the ICAO lookup and then read when cameras are created, so the lookup has to run first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BellaRia.Database;
using BellaRia.Properties;

namespace BellaRia.RunwayCam
{
    public partial class RunwayCameras : Form
    {
        /// <summary>
        /// Each event below is raised synchronously on the UI thread and only after a null check,
        /// so the form works with no subscribers attached.
        /// </summary>
        public delegate void CreateObsDelegate(List<Observer> _args);
        public event CreateObsDelegate OnCreateObservers;
        public delegate void ObsFovDelegate(Observer _args);
        public event ObsFovDelegate OnObsFovChange;
        public delegate void ObsSelected(Observer _args);
        public event ObsSelected OnObsSelected;
        public delegate void ObsPositionDelegate(Observer _args);
        public event ObsPositionDelegate OnObsPositionChange;
        public delegate void ResetObsTracking();
        public event ResetObsTracking OnResetObsTracking;
        public delegate void OffsetObsTracking();
        public event OffsetObsTracking OnOffsetObsTracking;


        /// <summary>
        /// Set on each ICAO lookup of three or more characters; null when the lookup finds no
        /// airport. bCreateObs_Click reads it together with currentRunways.
        /// </summary>
        private AirportInformation currentAirport;
        private List<GeoLocation> currentRunways;

        /// <summary>
        /// Upper bound on the field of view that the zoom handlers clamp to.
        /// </summary>
        private static double maxZoom = 80.0;

        private Definitions profile = Definitions.Instance;
        /// <summary>
        /// existingObs must not be null. Setting SelectedIndex here raises
        /// cbCameras_SelectedIndexChanged during construction, before any caller can subscribe, so
        /// OnObsSelected is not seen by anyone for this first selection.
        /// </summary>
        public RunwayCameras(List<Observer> existingObs)
        {
            InitializeComponent();
            foreach (Observer singleObs in existingObs)
                cbCameras.Items.Add(singleObs);
            if (cbCameras.Items.Count > 0)
                cbCameras.SelectedIndex = 0;

            // Mouse-wheel handlers are attached in code here rather than in InitializeComponent.
            pbLeft.MouseWheel += PbLeft_MouseWheel;
            pbRight.MouseWheel += PbRight_MouseWheel;
            pbUp.MouseWheel += PbUp_MouseWheel;
            pbDown.MouseWheel += PbDown_MouseWheel;
            bAltDown.MouseWheel += BAltDown_MouseWheel;
            bAltUp.MouseWheel += BAltUp_MouseWheel;
            bZoomIn.MouseWheel += BZoomIn_MouseWheel;
            bZoomOut.MouseWheel += BZoomOut_MouseWheel;
        }

        private void tbIcao_TextChanged(object sender, EventArgs e)
        {
            // tbIcao is upper-cased and capped at 4 characters, so a lookup runs at 3 and again at
            // 4 characters.
            if (tbIcao.Text != null && tbIcao.Text.Length >= 3)
            {
                currentAirport = profile.rwDB.GetAirport(tbIcao.Text);
                if (currentAirport != null)
                {
                    tbApName.Text = profile.GetAirportDescriptionForIcao(tbIcao.Text);
                    //grab runways
                    cbRunways.Items.Clear();
                    // Several points can share one Description. For example, both ends of a runway
                    // can carry the same pair name, so the combo box keeps one entry per distinct
                    // description.
                    currentRunways = profile.rwDB.GetRunwayPointsForAirport(currentAirport.icao);
                    if (currentRunways != null)
                    {
                        foreach (GeoLocation singleLocation in currentRunways)
                        {
                            if (!cbRunways.Items.Contains(singleLocation.Description)) 
                            {
                                cbRunways.Items.Add(singleLocation.Description);
                            }
                        }
                        if (cbRunways.Items.Count > 0)
                            cbRunways.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Needs a successful ICAO lookup and a selected runway; otherwise it does nothing.
        /// </summary>
        private void bCreateObs_Click(object sender, EventArgs e)
        {
            if (currentAirport != null && currentRunways != null && cbRunways.SelectedItem != null)
            {
                List<GeoLocation> currentCreationObs = new List<GeoLocation>();
                foreach (GeoLocation singleLocation in currentRunways)
                {
                    if (singleLocation.Description != null && singleLocation.Description.Equals(cbRunways.SelectedItem))
                    {
                        currentCreationObs.Add(singleLocation);
                    }
                }
                // Stays empty when fewer than two points match or no point's heading lies within
                // 45 degrees of the runway bearing. Labels then end in "_THR_" and ReverseLabel
                // returns the empty string unchanged.
                string primaryLabel = "";
                if (currentCreationObs.Count > 1)
                {
                    //find the threshold facing along the runway heading
                    double heading = GeoCalc.degreeBearing(currentCreationObs[0], currentCreationObs[1]);
                    foreach (GeoLocation singleLocation in currentCreationObs)
                    {
                        // Takes the first point whose own Heading is within 45 degrees of the
                        // bearing from point 0 to point 1.
                        if (GeoCalc.GetAngleBetween(singleLocation.Heading,heading) < 45)
                        {
                            primaryLabel = singleLocation.Description;
                            break;
                        }
                    }
                    //create midpoints based on heading for primary runway
                    double rw_feet = GeoCalc.distanceFeet(currentCreationObs[0], currentCreationObs[1]);
                    // rw_feet is converted to nautical miles by dividing by NmInFeet. Half of
                    // that, measured from point 0 along the bearing, gives the runway midpoint.
                    double runwayLengthNm = rw_feet / Definitions.NmInFeet;
                    GeoLocation midPoint = GeoCalc.FindPointAtDistanceFrom(currentCreationObs[0], heading, runwayLengthNm/2);

                    //create left obs
                    double direction = heading + 90;
                    // The result wraps back into the 0 to 360 range as long as the heading is
                    // below 360.
                    if (direction >= 360) direction -= 360;
                    GeoLocation mid_left = 
                        GeoCalc.FindPointAtDistanceFrom(midPoint, direction, 150/Definitions.NmInFeet);
                    currentCreationObs.Add(mid_left);
                    //create right obs
                    direction += 180;
                    if (direction >= 360) direction -= 360;
                    GeoLocation mid_right = GeoCalc.FindPointAtDistanceFrom(midPoint, direction, 150 /Definitions.NmInFeet);
                    currentCreationObs.Add(mid_right);
                }
                List<Observer> observers = new List<Observer>();
                // Labels follow list position. Entries 1 and 2 are the first two runway points,
                // and 3 and 4 are the side points added above. A runway with exactly two points
                // therefore yields four cameras. Any further matching points get the plain "ICAO
                // runway" label with no suffix.
                for (int observerIndex = 1; observerIndex <= currentCreationObs.Count; observerIndex++)
                {
                    string label = currentAirport.icao + " " + cbRunways.SelectedItem.ToString();
                    switch (observerIndex)
                    {
                        case 1:
                            label += "_THR_" + primaryLabel;
                            break;
                        case 2:
                            label += "_THR_" + ReverseLabel(primaryLabel);
                            break;
                        case 3:
                            label += "_MID_L";
                            break;
                        case 4:
                            label += "_MID_R";
                            break;
                    }
                    Observer newObs = new Observer(label, currentCreationObs[observerIndex - 1]);
                    observers.Add(newObs);
                }
                if (observers.Count > 0)
                {
                    // Subscribers receive the list before the new observers are added to
                    // cbCameras.
                    if (OnCreateObservers != null)
                        OnCreateObservers(observers);
                    foreach (Observer newObs in observers)
                    {
                        // Contains compares with Observer's Equals. An observer that counts as
                        // equal to one already listed is not added a second time.
                        if (!cbCameras.Items.Contains(newObs))
                            cbCameras.Items.Add(newObs);
                    }
                    // Only picks the first entry if nothing is selected yet, so an existing
                    // selection is kept. When it does pick, the resulting SelectedIndexChanged
                    // raises OnObsSelected.
                    if (cbCameras.Items.Count > 0 && cbCameras.SelectedItem == null)
                        cbCameras.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Builds the designator for the opposite end from the leading digits, adding 18 and
        /// wrapping past 36. Example: "09L" gives digits "09", then 9+18=27, with L swapped to R,
        /// so "27R". "27" gives 45-36=9 and returns "9" with no leading zero. "18" gives 36. A
        /// suffix other than L or R, such as "C", is kept as it is.
        /// </summary>
        private string ReverseLabel(string label)
        {
            string new_label = new string(label.TakeWhile(c => char.IsDigit(c)).ToArray());
            // A label with no leading digit is returned unchanged, and this includes the empty
            // label.
            if (new_label.Length == 0)
                return label;
            string extension = "";
            if (new_label.Length < label.Length)
                extension = label.Substring(new_label.Length);
            int runway = Int32.Parse(new_label);
            runway += 18;
            if (runway > 36)
                runway -= 36;
            if (extension.Length > 0)
            {
                if (extension.Equals("L")) 
                {
                    extension = "R";
                }
                else if (extension.Equals("R"))
                {
                    extension = "L";
                }
            }
            return runway.ToString() + extension;
        }

        private void bClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void pbUp_Click(object sender, EventArgs e)
        {
            if (cbCameras.SelectedItem != null)
                ShiftPosition((Observer)cbCameras.SelectedItem, 0);
        }

        private void pbRight_Click(object sender, EventArgs e)
        {
            if (cbCameras.SelectedItem != null)
                ShiftPosition((Observer)cbCameras.SelectedItem, 90);
        }

        private void pbDown_Click(object sender, EventArgs e)
        {
            if (cbCameras.SelectedItem != null)
                ShiftPosition((Observer)cbCameras.SelectedItem, 180);
        }

        private void pbLeft_Click(object sender, EventArgs e)
        {
            if (cbCameras.SelectedItem != null)
                ShiftPosition((Observer)cbCameras.SelectedItem, 270);
        }

        /// <summary>
        /// The up and down arrows share the same wheel mapping: a positive Delta moves along the
        /// heading and a negative Delta moves against it.
        /// </summary>
        private void PbDown_MouseWheel(object sender, MouseEventArgs e)
        {
            if (cbCameras.SelectedItem != null)
            {
                if (e.Delta > 0)
                {
                    ShiftPosition((Observer)cbCameras.SelectedItem, 0);
                }
                else
                {
                    ShiftPosition((Observer)cbCameras.SelectedItem, 180);
                }
            }
        }

        private void PbUp_MouseWheel(object sender, MouseEventArgs e)
        {
            if (cbCameras.SelectedItem != null)
            {
                if (e.Delta > 0)
                {
                    ShiftPosition((Observer)cbCameras.SelectedItem, 0);
                }
                else
                {
                    ShiftPosition((Observer)cbCameras.SelectedItem, 180);
                }
            }
        }

        /// <summary>
        /// The left and right arrows share one wheel mapping: a positive Delta moves to the right
        /// of the heading (+90) and a negative Delta moves to the left (270).
        /// </summary>
        private void PbRight_MouseWheel(object sender, MouseEventArgs e)
        {
            if (cbCameras.SelectedItem != null)
            {
                if (e.Delta > 0)
                {
                    ShiftPosition((Observer)cbCameras.SelectedItem, 90);
                }
                else
                {
                    ShiftPosition((Observer)cbCameras.SelectedItem, 270);
                }
            }
        }

        private void PbLeft_MouseWheel(object sender, MouseEventArgs e)
        {
            if (cbCameras.SelectedItem != null)
            {
                if (e.Delta > 0)
                {
                    ShiftPosition((Observer)cbCameras.SelectedItem, 90);
                }
                else
                {
                    ShiftPosition((Observer)cbCameras.SelectedItem, 270);
                }
            }
        }

        /// <summary>
        /// direction is relative to the observer's own heading: 0 is forward, 90 right, 180 back
        /// and 270 left. Each call moves the observer 10 feet, converted to nautical miles. For a
        /// heading of 300 with a direction of 90, the sum is 390, which wraps to 30. A single
        /// subtraction is enough while the heading stays below 360.
        /// </summary>
        private void ShiftPosition(Observer obs, double direction)
        {
            double updatedDirection = obs.ownLoc.Heading + direction;
            if (updatedDirection >= 360)
                updatedDirection -= 360;
            // ownLoc is replaced with the location returned by FindPointAtDistanceFrom.
            obs.ownLoc = GeoCalc.FindPointAtDistanceFrom(obs.ownLoc, updatedDirection, 10.0/ Definitions.NmInFeet);
            if (OnObsPositionChange != null) OnObsPositionChange(obs);
        }

        private void bZoomIn_Click(object sender, EventArgs e)
        {
            if (cbCameras.SelectedItem != null)
            {
                // Raises foV by 0.5 while it is below maxZoom; any value at or above maxZoom is
                // set to maxZoom. The event is raised either way.
                if (((Observer)cbCameras.SelectedItem).foV < maxZoom)
                {
                    ((Observer)cbCameras.SelectedItem).foV += 0.5;
                }
                else
                {
                    ((Observer)cbCameras.SelectedItem).foV = maxZoom;
                }
                if (OnObsFovChange != null)
                    OnObsFovChange((Observer)cbCameras.SelectedItem);
            }
        }

        private void bZoomOut_Click(object sender, EventArgs e)
        {
            if (cbCameras.SelectedItem != null)
            {
                // Lowers foV by 0.5 while it is above 1; a value of 1 or below is set to 1.
                if (((Observer)cbCameras.SelectedItem).foV > 1)
                {
                    ((Observer)cbCameras.SelectedItem).foV -= 0.5;
                }
                else
                {
                    ((Observer)cbCameras.SelectedItem).foV = 1;
                }
                if (OnObsFovChange != null)
                    OnObsFovChange((Observer)cbCameras.SelectedItem);
            }
        }

        private void bAltDown_Click(object sender, EventArgs e)
        {
            if (cbCameras.SelectedItem != null)
            {
                // Altitude is only lowered while it is above 1, and the event fires only when it
                // actually changes. Raising altitude has no upper limit.
                if (((Observer)cbCameras.SelectedItem).ownLoc.Altitude > 1)
                {
                    ((Observer)cbCameras.SelectedItem).ownLoc.Altitude--;
                    if (OnObsPositionChange != null)
                        OnObsPositionChange((Observer)cbCameras.SelectedItem); 
                }
            }
        }

        private void bAltUp_Click(object sender, EventArgs e)
        {
            if (cbCameras.SelectedItem != null)
            {
                ((Observer)cbCameras.SelectedItem).ownLoc.Altitude++;
                if (OnObsPositionChange != null)
                    OnObsPositionChange((Observer)cbCameras.SelectedItem);
            }
        }

        /// <summary>
        /// On both zoom buttons a negative Delta calls the bZoomIn handler and a positive Delta
        /// calls bZoomOut. The null sender and arguments are fine because those handlers ignore
        /// them.
        /// </summary>
        private void BZoomOut_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta < 0)
            {
                bZoomIn_Click(null, null);
            }
            else
            {
                bZoomOut_Click(null, null);
            }
        }

        private void BZoomIn_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta < 0)
            {
                bZoomIn_Click(null, null);
            }
            else
            {
                bZoomOut_Click(null, null);
            }
        }

        /// <summary>
        /// On both altitude buttons a positive Delta raises altitude and any other Delta lowers it.
        /// </summary>
        private void BAltUp_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta > 0)
            {
                bAltUp_Click(null, null);
            }
            else
            {
                bAltDown_Click(null, null);
            }
        }

        private void BAltDown_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta > 0)
            {
                bAltUp_Click(null, null);
            }
            else
            {
                bAltDown_Click(null, null);
            }
        }

        private void bRemoveFromDB_Click(object sender, EventArgs e)
        {
            if (cbCameras.SelectedItem != null)
            {
                profile.DeleteObserver((Observer)cbCameras.SelectedItem);
            }
        }

        private void bAddToDb_Click(object sender, EventArgs e)
        {
            if (cbCameras.SelectedItem != null)
            {
                profile.SaveObserver((Observer)cbCameras.SelectedItem);
            }
        }

        private void cbCameras_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbCameras.SelectedItem != null)
            {
                // The text of bAddToDb and whether bRemoveFromDB is enabled are worked out from
                // the saved state at selection time.
                if (profile.IsObserverSaved((Observer)cbCameras.SelectedItem))
                {
                    bRemoveFromDB.Enabled = true;
                    bAddToDb.Text = "Update in LLTX Database";
                }
                else
                {
                    bRemoveFromDB.Enabled = false;
                    bAddToDb.Text = "Save to LLTX Database";
                }
                // Setting these values raises the ValueChanged handlers whenever the new value
                // differs. Those handlers write the aspect values back to the same observer and
                // raise OnObsFovChange, before OnObsSelected runs. The controls have a Minimum of
                // 1 and the default Maximum of 100, so an aspect value outside that range makes
                // the assignment throw.
                nudHaspect.Value = Convert.ToDecimal(((Observer)cbCameras.SelectedItem).hAspect);
                nudVaspect.Value = Convert.ToDecimal(((Observer)cbCameras.SelectedItem).vAspect);
                if (OnObsSelected != null)
                    OnObsSelected((Observer)cbCameras.SelectedItem);
            }
        }

        /// <summary>
        /// Copies the control's value into the selected observer's hAspect and notifies listeners.
        /// It also runs when a camera selection loads its values into the control.
        /// </summary>
        private void nudHaspect_ValueChanged(object sender, EventArgs e)
        {
            if (cbCameras.SelectedItem != null)
            {
                ((Observer)cbCameras.SelectedItem).hAspect = Convert.ToDouble(nudHaspect.Value);
                if (OnObsFovChange != null)
                    OnObsFovChange((Observer)cbCameras.SelectedItem);
            }
        }

        private void nudVaspect_ValueChanged(object sender, EventArgs e)
        {
            if (cbCameras.SelectedItem != null)
            {
                ((Observer)cbCameras.SelectedItem).vAspect = Convert.ToDouble(nudVaspect.Value);
                if (OnObsFovChange != null)
                    OnObsFovChange((Observer)cbCameras.SelectedItem);
            }
        }

        /// <summary>
        /// Only forwards the request; tracking state lives with the subscriber.
        /// </summary>
        private void bResetTrack_Click(object sender, EventArgs e)
        {
            if (OnResetObsTracking != null)
                OnResetObsTracking();
        }

        private void bOffsetTrack_Click(object sender, EventArgs e)
        {
            if (OnOffsetObsTracking != null)
                OnOffsetObsTracking();
        }
    }
}
