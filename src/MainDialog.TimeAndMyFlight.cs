/*
 * Members of the main form that drive SimConnect objects, the clock label and the "my flight"
 * panel. AttachObserverTracker attaches one chaser object to the user aircraft. ReleaseTug
 * detaches a tug from an AI aircraft and sends it back along its trimmed, reversed route.
 * GetGateWithAircraft copies identity from a matching static aircraft and returns its arrival
 * gate. A one-second timer keeps the UTC/sim time label current. ReverseRunwayLabel gives the
 * opposite-end designator of a runway.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Media;
using BellaRia.Database;
using System.Drawing;

namespace BellaRia
{
	public partial class MainDialog : Form
	{
		public void AttachObserverTracker()
		{
			// Does nothing without a connection or once attachedTrackerid is nonzero, so a second
			// tracker is not attached.
			if (simconnect == null || attachedTrackerid != 0)
				return;
			SIMCONNECT_DATA_XYZ setCoord;
			// The user eyepoint is scaled by Definitions.FeetInMeters before it is used as the
			// attach offset.
			setCoord.z = userAcpSus.eyepoint.z * Definitions.FeetInMeters;
			setCoord.x = userAcpSus.eyepoint.x * Definitions.FeetInMeters;
			setCoord.y = userAcpSus.eyepoint.y * Definitions.FeetInMeters;
			SIMCONNECT_DATA_PBH setHeading;
			setHeading.Pitch = 0;
			setHeading.Bank = 0;
			setHeading.Heading = 0;

			SIMCONNECT_DATA_XYZ viusalReferencePoint;
			viusalReferencePoint.x = 0;
			viusalReferencePoint.y = 0;
			viusalReferencePoint.z = 0;
			SIMCONNECT_DATA_PBH visualReferenceAngles;
			visualReferenceAngles.Pitch = 0;
			visualReferenceAngles.Bank = 0;
			visualReferenceAngles.Heading = 0;
			// The reply to this call carries DATA_REQUESTS.ATTACH_TRACKER_OBJECT as its request
			// id.
			simconnect.AttachObjectToSimObject(SimConnect.SIMCONNECT_OBJECT_ID_USER, setCoord, setHeading, Definitions.defaultChaserModel, viusalReferencePoint, visualReferenceAngles, DATA_REQUESTS.ATTACH_TRACKER_OBJECT);
		}

		private void ReleaseTug(AiAircraft aircraft)
		{
			if (aircraft.attachedObjectId != 0)
			{
				//Unfreeze tug
				simconnect.TransmitClientEvent((uint)aircraft.attachedObjectId, EVENTS.FREEZE_ALTITUDE_TOGGLE, 1, NOTIFICATION_GROUPS.GROUP_FREEZE, SIMCONNECT_EVENT_FLAG.DEFAULT);
				simconnect.ReleaseSimObjectFromSimObject(aircraft.objectId, aircraft.attachedObjectId);
				// The reversed route leads the tug back, minus its first six points; each removal
				// is guarded, so a short route simply ends up empty. A 10-point route leaves 4
				// points.
				aircraft.tugRoute.Reverse();
				if (aircraft.tugRoute.Count > 0)
					aircraft.tugRoute.RemoveAt(0);
				if (aircraft.tugRoute.Count > 0)
					aircraft.tugRoute.RemoveAt(0);
				if (aircraft.tugRoute.Count > 0)
					aircraft.tugRoute.RemoveAt(0);
				if (aircraft.tugRoute.Count > 0)
					aircraft.tugRoute.RemoveAt(0);
				if (aircraft.tugRoute.Count > 0)
					aircraft.tugRoute.RemoveAt(0);
				if (aircraft.tugRoute.Count > 0)
					aircraft.tugRoute.RemoveAt(0);
				aiHandler.SendTugRoute(aircraft.attachedObjectId, aircraft.tugRoute, 6);
				// Applies fullVeloStr to the released tug.
				simconnect.SetDataOnSimObject(DEFINITIONS.VELOCITY_STRUCT, aircraft.attachedObjectId, SIMCONNECT_DATA_SET_FLAG.DEFAULT, fullVeloStr);
			}
		}

        public Node GetGateWithAircraft(AiAircraft newr)
		{
			foreach (AiAircraft item in aiHandler.staticAircraft)
			{
                // Since && binds tighter than ||, either the departure or the landing ICAO may
                // match the runway's ICAO. The type and airline must match as well.
                if (item.fromICAO != null && item.fromICAO.Equals(newr.runwayPoint.icao) || item.landOnIcao != null && item.landOnIcao.Equals(newr.runwayPoint.icao))
					if (item.displayedType != null && item.displayedType.Equals(newr.displayedType) && item.atcAirline != null && item.atcAirline.Equals(newr.atcAirline))
					{
						if (Definitions.logCreates)
							Console.WriteLine("Found static partner");
						newr.title = item.title;
						newr.atcAirline = item.atcAirline;
						newr.displayedType = item.displayedType;
						newr.isCargoPlane = item.isCargoPlane;
						// Returns at the first match after copying its identity; returns null if
						// none matches.
						return item.arrivalGate;
					}
			}
			return null;
		}

		private void utcTimer_Tick(object sender, EventArgs e)
		{
			utcOffestSeconds += 1;
			// Once the offset passes 900 seconds, GetCurrentTime is called to resync.
			if (utcOffestSeconds > 15 * 60)
				GetCurrentTime();
			SetTimeLabel();
		}

		private void SetTimeLabel()
		{
			// simTime.time is split into hours and minutes; 45296 gives 12 and 34, shown as
			// "12:34".
			int simh = simTime.time / 60 / 60;
			int simm = (simTime.time - (simh * 60 * 60)) / 60;
			var onlinetime = dateTimeUtc.AddSeconds(utcOffestSeconds);
			lbTime.Text = onlinetime.Hour.ToString("D2") + ":" + onlinetime.Minute.ToString("D2") + " / " + simh.ToString("D2") + ":" + simm.ToString("D2");
		}

		private void lbMyFlightData_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				// The menu only opens while a flight is captured.
				if (capturedAircraft != null)
					myFlightContextmenu.Show(lbMyFlightData, new Point(e.X, e.Y));
			}
		}

		private void reviveRealFlightToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (capturedAircraft != null)
			{
				// Taking the icao24 out of deletedAi lets that real flight be shown again.
				if (deletedAi.Contains(capturedAircraft.icao24))
					deletedAi.Remove(capturedAircraft.icao24);
				capturedAircraft = null;
				lbMyFlightData.Text = "-";
			}
		}
		public void ClearUserRoute()
		{
			currentRoute.Clear();
		}
		private string ReverseRunwayLabel(string rwid)
		{
			// For "09L" the number is "09"; 9+18=27 and the side flips, giving "27R". Other
			// suffixes are kept, and no leading zero is added, so "27" gives "9".
			string number = new string(rwid.TakeWhile(c => char.IsDigit(c)).ToArray());
			if (number.Length == 0)
				return rwid;//nothing to do
			string downfix = "";
			if (number.Length < rwid.Length)//downfix present
				downfix = rwid.Substring(number.Length);
			int m = Int32.Parse(number);
			m += 36 / 2;
			// Keeps the result in 1..36: "36" gives 18, while "18" stays 36.
			if (m > 36)
				m -= 36;

			//inverse fixes
			if (downfix.Length > 0)
			{
				if (downfix.Equals("L"))
				{
					downfix = "R";
				}
				else if (downfix.Equals("R"))
				{
					downfix = "L";
				}
			}
			return m + downfix;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
