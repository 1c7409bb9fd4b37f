/*
 * Lets the user build a taxi route edge by edge on a map generated for an airport and the user's
 * location, and redraws the route through MainDialog after each change. Edges from the map fill
 * the "available" list; picking one appends it to the route and refills that list from the new
 * last edge. A background thread runs a GaugeServer that is handed this dialog. Its public queues
 * carry key codes in and list strings out. Two UI-thread timers drain those queues, so remote
 * input uses the same handlers as the buttons.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using BellaRia.Database;
using System.Collections.Concurrent;
using System.Drawing;

namespace BellaRia.TaxiGuide
{
   public partial class InputDialog : Form
   {
      /// <summary>
      /// Map built once in the constructor; Reset(false) is called on it before each rebuild of the
      /// available list.
      /// </summary>
      private Map                   airport;
      /// <summary>
      /// First gate edge found near the user, or null; it is put ahead of the route in routeNodes
      /// unless the route already starts with it.
      /// </summary>
      private Edge                  startFromGate;
      private GeoLocation           userLoc;
      private GaugeServer           gaugeSrv;
      private Thread                gaugeThread;
      private readonly              Definitions profile = Definitions.Instance;
      private System.Windows.Forms.Timer keyEventTimer;
      private System.Windows.Forms.Timer responseEventTimer;
      /// <summary>
      /// Filled from outside the UI thread and drained only by KeyEventTimer_Tick, so the list
      /// boxes are only changed on the UI thread.
      /// </summary>
      public readonly ConcurrentQueue<RemoteKeyCode>  _KeyEvents  = new ConcurrentQueue<RemoteKeyCode>();
      /// <summary>
      /// Strings for the gauge, sent by ResponseEventTimer_Tick every 100 ms.
      /// </summary>
      public readonly ConcurrentQueue<string>         _Responses  = new ConcurrentQueue<string>();
      /// <summary>
      /// Edges passed to ShowTaxiRoute; the option handlers redraw with whatever it holds at that
      /// moment.
      /// </summary>
      private List<Edge>            routeNodes = new List<Edge>();
      private bool                  startMinimized;
      /// <summary>
      /// Created signalled and set again in Load before the gauge thread starts.
      /// </summary>
      public readonly AutoResetEvent _signal = new AutoResetEvent(true);
      private bool                  nudValueChanged = false;

      public InputDialog(GeoLocation userLoc, string icao, bool startMinimized)
      {
         InitializeComponent();
         this.startMinimized = startMinimized;
         MapFactory factory = new MapFactory();
         airport            = factory.GenerateMapForIcao(icao, userLoc, true);
         this.userLoc       = userLoc;
         Load              += InputDialog_Load;
         FormClosing       += InputDialog_FormClosing;

         cbFill.Checked = profile.FillInTaxilights;
         // The stored distance must lie within the designer's range of 65 to 500, or this
         // assignment throws; it also raises nudFillIn_ValueChanged, which writes the same value
         // back.
         nudFillIn.Value = Convert.ToDecimal(profile.FillInDistance);
         // Any index other than 0 or 1 leaves both radio buttons unchecked; setting Checked does
         // not raise their Click handlers, so nothing is redrawn here.
         switch (profile.TaxilightModelIndex)
         {
            case 0: rbBlinkYellow.Checked = true;  break;
            case 1: rbConstantRed.Checked = true;  break;
         }

         // The timers are created here but only started in Load, so no queued item is handled
         // before the lists are filled.
         keyEventTimer = new System.Windows.Forms.Timer();
         keyEventTimer.Interval = 10;
         keyEventTimer.Tick += KeyEventTimer_Tick;
         responseEventTimer = new System.Windows.Forms.Timer();
         responseEventTimer.Interval = 100;
         responseEventTimer.Tick += ResponseEventTimer_Tick;
      }

      private void ResponseEventTimer_Tick(object sender, EventArgs e)
      {
         string response;
         while (_Responses.TryDequeue(out response))
         {
            gaugeSrv.Send(response);
         }
      }

      private void KeyEventTimer_Tick(object sender, EventArgs e)
      {
         RemoteKeyCode keyEvent;
         while(_KeyEvents.TryDequeue(out keyEvent))
         {
            // Codes 100 to 109 pick an entry relative to the gauge's scroll offset: code 103 with
            // availableIndex 10 selects index 13. If the list has fewer than 14 entries nothing is
            // added, but the list string is still sent back.
            if (100 <= keyEvent.actionCode && keyEvent.actionCode < 110)
            {
               int index = (keyEvent.actionCode-100) + keyEvent.availableIndex;
               if (index < lbAvailableLinks.Items.Count)
               {
                  lbAvailableLinks.SelectedIndex = index;
                  bAddTaxiway_Click(null, null);      
               }
               _Responses.Enqueue(GetListString());   
            }
            if (keyEvent.actionCode == 110)   // undo
            {
               bUndo_Click(null, null);
               _Responses.Enqueue(GetListString());   
            }
            // Code 99 closes the dialog, and code 0 only asks for the current lists; any other
            // code is ignored.
            if (keyEvent.actionCode == 99) Close();
            if (keyEvent.actionCode == 0) _Responses.Enqueue(GetListString());   
         }
      }

      private void InputDialog_FormClosing(object sender, FormClosingEventArgs e)
      {
         // The timers are stopped first so that no tick touches gaugeSrv while it shuts down.
         keyEventTimer.Stop();
         responseEventTimer.Stop();
         if (gaugeSrv != null)
         {
            gaugeSrv.StopAndClose();
         }
      }

      private void InputDialog_Load(object sender, EventArgs e)
      {
         keyEventTimer.Start();
         responseEventTimer.Start();
         startFromGate = null;
         List<Edge> edges      = new List<Edge>();
         List<Edge> gates      = new List<Edge>();
         // GetClosestEdges fills both lists and returns a taxiway name, which may be null; the
         // name of the nearest sorted edge is then shown instead.
         string     closestTxw = airport.GetClosestEdges(userLoc, edges, gates);
         if (gates.Count > 0)
            startFromGate = gates[0];
         edges.Sort(new TaxiWayCompare(userLoc));
         if (closestTxw == null && edges.Count > 0)
         {
            closestTxw = edges[0].TaxiWayName;
         }
         tbLoc.Text = closestTxw;
         foreach (Edge e1 in edges)
         {
            lbAvailableLinks.Items.Add(e1);
         }

         _signal.Set();
         gaugeThread = new Thread(new ThreadStart(this.ThreadProc));
         gaugeThread.Start();
         // The flag is cleared so the window is minimized only on the first load.
         if (startMinimized)
         {
            startMinimized = false;
            WindowState = FormWindowState.Minimized;
         }
         bGaugeInstall.Visible = true;
      }

      /// <summary>
      /// Runs on gaugeThread. The GaugeServer form is created on this thread as a 1×1 borderless
      /// window kept off the taskbar, and gaugeSrv is written here, though it is read on the UI
      /// thread.
      /// </summary>
      private void ThreadProc()
      {
         gaugeSrv  = new GaugeServer(profile.GaugeServerPort, this);
         gaugeSrv.ShowInTaskbar  = false;
         gaugeSrv.Width          = 1;
         gaugeSrv.Height         = 1;
         gaugeSrv.FormBorderStyle = FormBorderStyle.None;
         gaugeSrv.Show();
         gaugeSrv.WindowState = FormWindowState.Minimized;
         gaugeSrv.StartListening();
      }

      private void bClose_Click(object sender, EventArgs e)
      {
         Close();
      }

      private void lbAvailableLinks_SelectedIndexChanged(object sender, EventArgs e)
      {
      }

      private void bAddTaxiway_Click(object sender, EventArgs e)
      {
         // Nothing happens without a selection; clearing the available list below drops the
         // selection, so repeated clicks add nothing until a new edge is picked.
         if (lbAvailableLinks.SelectedItem != null)
         {
            lbCurrentRoute.Items.Add(lbAvailableLinks.SelectedItem);

            // correct last RW-H to an RW-E, if necessary
            if (lbCurrentRoute.Items.Count > 1)
            {
               Edge lastItem = (Edge)lbCurrentRoute.Items[lbCurrentRoute.Items.Count-1];
               Edge secLast  = (Edge)lbCurrentRoute.Items[lbCurrentRoute.Items.Count-2];
               // If the next edge starts behind the previous edge's heading, the previous edge
               // points the wrong way. Example: secLast heading 0° while lastItem starts at
               // bearing 180°, so the angle is 180 and exceeds 90; a same-named connection of
               // secLast's source node heading within 90° of 180° replaces it.
               double heading = GeoCalc.degreeBearing(secLast.SourceNode.Point, lastItem.SourceNode.Point);               
               if (Math.Abs(GeoCalc.GetAngleBetween(secLast.Heading, heading)) > 90)
               {
                  foreach(Edge e1 in secLast.SourceNode.Connections)
                  {
                     if (e1.TaxiWayName.Equals(secLast.TaxiWayName) && 
                        Math.Abs(GeoCalc.GetAngleBetween(e1.Heading, heading)) < 90)
                     {
                        lbCurrentRoute.Items[lbCurrentRoute.Items.Count-2] = e1;
                        break;
                     }
                  }
               }
            }

            airport.Reset(false);
            lbAvailableLinks.Items.Clear();
            Edge lastE = (Edge)lbCurrentRoute.Items[lbCurrentRoute.Items.Count - 1];
            // After an edge that reaches a gate the available list stays empty, so the route cannot
            // be extended. A gate's own link leads away from the gate and goes on from its far end.
            if (!airport.Gates.Contains(lastE.ConnectedNode))
            {
               List<Edge> l = airport.GetEdgesOnTaxiway((Edge)lbCurrentRoute.Items[lbCurrentRoute.Items.Count - 1]);
               l.Sort(new TaxiWayCompare(userLoc));
               foreach (Edge e1 in l)
               {
                  // Edges of Type 2 get SetRunwayNameForEdge called on them before they are
                  // listed.
                  if (e1.Type == 2)
                  {
                     airport.SetRunwayNameForEdge(e1);
                  }

                  lbAvailableLinks.Items.Add(e1);
               }
            }
            
            // routeNodes is rebuilt from scratch each time: the nearest gate's link first if one was
            // found and the route does not start with it, then the route in order.
            routeNodes.Clear();
            if (startFromGate != null && startFromGate != lbCurrentRoute.Items[0]) routeNodes.Add(startFromGate);
            foreach (object o in lbCurrentRoute.Items) routeNodes.Add((Edge)o);
            MainDialog.Instance.ShowTaxiRoute(airport, routeNodes);
         }
      }

      private void lbAvailableLinks_MouseDoubleClick(object sender, MouseEventArgs e)
      {
         bAddTaxiway_Click(null, null);
      }

      private void bUndo_Click(object sender, EventArgs e)
      {
         if (lbCurrentRoute.Items.Count > 0)
         {
            // Only the last edge is removed; the heading correction made when it was added stays
            // on the new last edge.
            lbCurrentRoute.Items.RemoveAt(lbCurrentRoute.Items.Count - 1);
            if (lbCurrentRoute.Items.Count > 0)
            {
               airport.Reset(false);
               lbAvailableLinks.Items.Clear();
               Edge lastE = (Edge)lbCurrentRoute.Items[lbCurrentRoute.Items.Count - 1];
               // Unlike bAddTaxiway_Click, this refill does not check whether the new last edge
               // reaches a gate.
               List<Edge> l = airport.GetEdgesOnTaxiway((Edge)lbCurrentRoute.Items[lbCurrentRoute.Items.Count - 1]);
               l.Sort(new TaxiWayCompare(userLoc));
               foreach (Edge e1 in l)
               {
                  if (e1.Type == 2)
                  {
                     airport.SetRunwayNameForEdge(e1);
                  }
                  lbAvailableLinks.Items.Add(e1);
               }
               routeNodes.Clear();
               if (startFromGate != null && startFromGate != lbCurrentRoute.Items[0]) routeNodes.Add(startFromGate);
               foreach (object o in lbCurrentRoute.Items) routeNodes.Add((Edge)o);
               MainDialog.Instance.ShowTaxiRoute(airport, routeNodes);
            }
            else
            {
               // The route is now empty, so the starting state from Load is rebuilt, including a
               // fresh search for the nearest gate.
               lbAvailableLinks.Items.Clear();
               startFromGate = null;
               List<Edge> edges = new List<Edge>();
               List<Edge> gates = new List<Edge>();
               string closestTxw = airport.GetClosestEdges(userLoc, edges, gates);
               if (gates.Count > 0)
                  startFromGate = gates[0];
               edges.Sort(new TaxiWayCompare(userLoc));
               if (closestTxw == null && edges.Count > 0)
               {
                  closestTxw = edges[0].TaxiWayName;
               }
               tbLoc.Text = closestTxw;
               foreach (Edge e1 in edges)
               {
                  lbAvailableLinks.Items.Add(e1);
               }
               routeNodes.Clear();
               MainDialog.Instance.ShowTaxiRoute(airport, routeNodes);
            }
         }
      }

      private void bClearRoute_Click(object sender, EventArgs e)
      {
         // Same start-up search as in Load, but the timers and gauge thread are left running;
         // ShowTaxiRoute is then given an empty list.
         lbCurrentRoute.Items.Clear();
         lbAvailableLinks.Items.Clear();
         startFromGate = null;
         List<Edge> edges = new List<Edge>();
         List<Edge> gates = new List<Edge>();
         string closestTxw = airport.GetClosestEdges(userLoc, edges, gates);
         if (gates.Count > 0)
            startFromGate = gates[0];
         edges.Sort(new TaxiWayCompare(userLoc));
         if (closestTxw == null && edges.Count > 0)
         {
            closestTxw = edges[0].TaxiWayName;
         }
         tbLoc.Text = closestTxw;
         foreach (Edge e1 in edges)
         {
            lbAvailableLinks.Items.Add(e1);
         }
         routeNodes.Clear();
         MainDialog.Instance.ShowTaxiRoute(airport, routeNodes);
      }

      /// <summary>
      /// Each option handler stores its setting in the shared profile and redraws at once with the
      /// current routeNodes.
      /// </summary>
      private void rbBlinkYellow_Click(object sender, EventArgs e)
      {
         profile.TaxilightModelIndex = 0;
         MainDialog.Instance.ShowTaxiRoute(airport, routeNodes);
      }

      private void rbConstantRed_Click(object sender, EventArgs e)
      {
         profile.TaxilightModelIndex = 1;
         MainDialog.Instance.ShowTaxiRoute(airport, routeNodes);
      }

      private void cbFill_Click(object sender, EventArgs e)
      {
         profile.FillInTaxilights = cbFill.Checked;
         MainDialog.Instance.ShowTaxiRoute(airport, routeNodes);
      }

      private void nudFillIn_ValueChanged(object sender, EventArgs e)
      {
         // The distance is stored at once, but the redraw waits for mousePanel_MouseLeave, so
         // stepping the value by 5 does not redraw at each step.
         profile.FillInDistance = Convert.ToDouble(nudFillIn.Value);
         nudValueChanged        = true;
      }

      private void mousePanel_MouseLeave(object sender, EventArgs e)
      {
         // The redraw happens on every leave of the panel, whether or not the value changed.
         nudValueChanged = false;
         MainDialog.Instance.ShowTaxiRoute(airport, routeNodes);
      }

      /// <summary>
      /// Builds the text sent to the gauge: "A" plus each available edge's ToString() and ";", then
      /// "T" per route edge. Available [X, Y] and route [Z] give "AX;AY;TZ;", and two empty lists
      /// give "".
      /// </summary>
      private string GetListString()
      {
         String r = "";
         foreach (object o in lbAvailableLinks.Items)
         {
            r = r + "A" + o.ToString() + ";";
         }
         foreach (object o in lbCurrentRoute.Items)
         {
            r = r + "T" + o.ToString() + ";";
         }
         return r;
      }

      private void bGaugeInstall_Click(object sender, EventArgs e)
      {
         GaugeInstaller installer = new GaugeInstaller();
         installer.StartPosition = FormStartPosition.CenterParent;
         // Modal, so the dialog's timers keep ticking while the installer is open.
         installer.ShowDialog(this);
      }

      /// <summary>
      /// The route list allows no selection, so a double-click anywhere on it removes the last
      /// edge, not the one under the pointer.
      /// </summary>
      private void lbCurrentRoute_MouseDoubleClick(object sender, MouseEventArgs e)
      {
         bUndo_Click(null, null);
      }
   }
}
