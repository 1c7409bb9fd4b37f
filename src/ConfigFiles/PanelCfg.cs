/*
 * Loads a panel configuration file into sections, edits its list of 2D panel windows and writes
 * the file back out. ReadData sorts lines into ordinary sections, the [Window Titles] list and
 * per-window [WindowNN] bodies, and follows an alias line to another panel folder when it
 * resolves. AddGauges, RemoveGauges and the Move methods then change window numbers and list order
 * in twoDPanels. WriteData writes the titles list, every window body in list order and the other
 * sections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using BellaRia.Configfiles;

namespace BellaRia.Configfiles
{
    public class PanelCfg
    {
        public DirectoryInfo panelDir;
        public WindowTitlesSection twoDPanels;
        List<CfgSection> otherSections = new List<CfgSection>();

        public PanelCfg(FileInfo panelcfg)
        {
            panelDir = panelcfg.Directory;
        }

        /// <summary>
        /// Reads from farReader until end of input and returns the reader it ended on, which
        /// differs from the one passed in after an alias switch; closing it is left to the caller.
        /// adv is false when an inner loop stopped on a line that belongs to the next section, so
        /// that line is examined again instead of being skipped.
        /// </summary>
        public StreamReader ReadData(StreamReader farReader)
        {
            bool adv;
            StreamReader cfgReader = farReader;

            string line = cfgReader.ReadLine();
            while (line != null)
            {
                adv = true;

                // Any bracketed header other than the window ones starts an ordinary section,
                // which takes lines until CfgSection.AddLine rejects one.
                if (line != null && line.Trim().StartsWith("[") &&
                    !line.ToLower().Contains("Window Titles".ToLower()) &&
                    !line.Trim().ToLower().StartsWith("[window"))
                {
                    // a regular section
                    var newSection = new CfgSection(line);
                    while ((line = cfgReader.ReadLine()) != null)
                    {
                        // alias=path is resolved against the grandparent of the panel folder. When
                        // that folder holds a panel.cfg, reading switches to it and panelDir
                        // follows; the section holding the alias is not stored, and the rest of
                        // the first file is not read.
                        if (line != null && (line.Trim().ToLower().StartsWith("alias")))
                        {
                            var parts = line.Split('=');
                            if (parts.Length > 1)
                            {
                                var next = Path.Combine(panelDir.Parent.Parent.FullName, parts[1]);
                                DirectoryInfo privatePanelDir = new DirectoryInfo(next);
                                if (privatePanelDir.Exists)
                                {
                                    var cfgFile = new FileInfo(Path.Combine(privatePanelDir.FullName, "panel.cfg"));
                                    if (cfgFile.Exists)
                                    {
                                        cfgReader.Close();
                                        panelDir = privatePanelDir;
                                        cfgReader = new StreamReader(cfgFile.FullName, Encoding.Default);
                                        adv = true;
                                        break;
                                    }
                                }
                            }
                        }
                        if (!newSection.AddLine(line))
                        {
                            otherSections.Add(newSection);
                            adv = false;
                            break;
                        }
                    }
                    // End of input closes the section without a rejected line, so it is stored
                    // here instead.
                    if (line == null)
                    {
                        otherSections.Add(newSection);
                    }
                }
                if (line != null && line.ToLower().Contains("Window Titles".ToLower()))
                {
                    twoDPanels = new WindowTitlesSection(line);
                    while ((line = cfgReader.ReadLine()) != null)
                    {
                        if (!twoDPanels.AddLine(line))
                        {
                            adv = false;
                            break;
                        }
                    }
                }

                if (line != null && line.Trim().ToLower().StartsWith("[window"))
                {
                    // "[Window05]" yields the two characters at index 7, "05", so window 5. This
                    // relies on twoDPanels having been built from an earlier [Window Titles]
                    // section.
                    int windowNum = Int32.Parse(line.Trim().Substring(7, 2));
                    while ((line = cfgReader.ReadLine()) != null)
                    {
                        // Lines go to the window with that number; a line it rejects, or a number
                        // missing from the titles list, ends the section.
                        if (!twoDPanels.AddLineToSection(windowNum, line))
                        {
                            adv = false;
                            break;
                        }
                    }
                }

                if (adv)
                    line = cfgReader.ReadLine();
            }
            return cfgReader;
        }

        /// <summary>
        /// Requires twoDPanels; windows come first, then the other sections in the order they were
        /// read.
        /// </summary>
        public void WriteData(StreamWriter writer)
        {
            writer.WriteLine("// Panel configuration written by BellaRia");
            writer.WriteLine("// original file has been renamed to <panel.cfg_orig>");
            writer.WriteLine();

            twoDPanels.WriteData(writer);
            foreach (CfgSection otherSection in otherSections)
            {
                otherSection.WriteData(writer);
            }
        }

        int GetMaxWindowNum()
        {
            int WindowNum = 0;
            foreach (WindowSection window in twoDPanels.windows)
            {
                if (window.windowNum > WindowNum)
                    WindowNum = window.windowNum;
            }
            return WindowNum;
        }

        /// <summary>
        /// Looks for the guide window by its exact title.
        /// </summary>
        bool IsGaugeInstalled()
        {
            foreach (WindowSection win in twoDPanels.windows)
            {
                if (win.name.Equals("Melbetra TaxiGuide"))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Does nothing if the guide window is present. Otherwise it is appended numbered one above
        /// the highest existing window, so windows numbered 1 to 3 give it number 4.
        /// </summary>
        public void AddGauges()
        {
            if (IsGaugeInstalled())
                return;

            string[] header = new string[2];
            header[0] = "Window" + Definitions.make2Digits(GetMaxWindowNum()+1);
            header[1] = "Melbetra TaxiGuide";
            WindowSection win = new WindowSection(header);
            win.AddLine("size_mm=230,255");
            win.AddLine("position=6");
            win.AddLine("VISIBLE=1");
            win.AddLine("Background_color=0,0,0");
            win.AddLine("ident=Melbetra TaxiGuide");
            win.AddLine("window_size= 0.14, 0.25");
            win.AddLine("type=special");
            win.AddLine("");
            win.AddLine("gauge00=LLTX_TaxiGuide!LLTX_TaxiGuide,0,0");
            twoDPanels.windows.Add(win);
        }

        /// <summary>
        /// Removes the guide window and lowers by one the number of that window and every window
        /// after it in the list, closing the gap; windows before it keep their numbers.
        /// </summary>
        public void RemoveGauges()
        {
            if (!IsGaugeInstalled())
                return;

            WindowSection found = null;
            bool inSequence = false;
            foreach (WindowSection win in twoDPanels.windows)
            {
                if (win.name.Equals("Melbetra TaxiGuide"))
                {
                    inSequence = true;
                    found = win;
                }
                if (inSequence)
                    win.windowNum--;
            }
            if (found != null)
                twoDPanels.windows.Remove(found);
        }

        /// <summary>
        /// Swaps the window that has this number with the next one in list order and exchanges
        /// their numbers too, so the written order and the numbers stay in step. Returns false when
        /// the number is absent or the window is already last.
        /// </summary>
        public bool MoveWindowDown(int windowNum)
        {
            for (int i = 0; i < twoDPanels.windows.Count; i++)
            {
                WindowSection win = twoDPanels.windows[i];
                if (win.windowNum == windowNum)
                {
                    if (i < twoDPanels.windows.Count-1)
                    {
                        win.windowNum = twoDPanels.windows[i+1].windowNum;
                        twoDPanels.windows[i+1].windowNum = windowNum;
                        WindowSection w = twoDPanels.windows[i];
                        twoDPanels.windows[i] = twoDPanels.windows[i + 1];
                        twoDPanels.windows[i + 1] = w;
                        return true;
                    }
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Same swap towards the front; returns false when the number is absent or the window is
        /// already first.
        /// </summary>
        public bool MoveWindowUp(int windowNum)
        {
            for (int i = 0; i < twoDPanels.windows.Count; i++)
            {
                WindowSection win = twoDPanels.windows[i];
                if (win.windowNum == windowNum)
                {
                    if (i > 0)
                    {
                        win.windowNum = twoDPanels.windows[i-1].windowNum;
                        twoDPanels.windows[i-1].windowNum = windowNum;
                        WindowSection w = twoDPanels.windows[i];
                        twoDPanels.windows[i] = twoDPanels.windows[i - 1];
                        twoDPanels.windows[i - 1] = w;
                        return true;
                    }
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Copies in 8 KiB chunks until Read returns 0; neither stream is closed or rewound.
        /// </summary>
        public static void CopyStream(Stream input, Stream output)
        {
            byte[] buffer = new byte[8 * 1024];
            int len;
            while ((len = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, len);
            }
        }
    }

    /// <summary>
    /// One [WindowNN] section; its number and title come from a "WindowNN=title" line in the titles
    /// list.
    /// </summary>
    public class WindowSection : CfgSection
    {
        public int windowNum;
        public string name;
        public WindowSection(string[] winCfg)
            : base(null)
        {
            // Takes the two characters after "Window", so "Window12" gives 12. name is the text
            // after the first '=' and stops at any second '='.
            windowNum = Int32.Parse(winCfg[0].Trim().Substring(6, 2));
            name = winCfg[1];
        }

        public string WindowTitle
        {
            get
            {
                return "[Window" + Definitions.make2Digits(windowNum) + "]";
            }
        }

        /// <summary>
        /// Writes a blank line before the first body line that contains "gauge" in any case,
        /// separating settings from gauge entries, and another blank line after the body.
        /// </summary>
        public void WriteData(StreamWriter writer)
        {
            writer.WriteLine(WindowTitle);
            bool first = false;
            foreach (string line in body)
            {
                if (!first && line.ToLower().Contains("gauge"))
                {
                    first = true;
                    writer.WriteLine();
                }
                writer.WriteLine(line);
            }
            writer.WriteLine();
        }
    }

    public class WindowTitlesSection : CfgSection
    {
        public List<WindowSection> windows = new List<WindowSection>();

        public WindowTitlesSection(string line)
            : base(null)
        {
            title = "[Window Titles]";
        }

        /// <summary>
        /// Returns false, ending the titles section, for null or for a non-comment line containing
        /// '['. WindowNN=title lines become WindowSection entries, other key=value lines are
        /// dropped, and blank or comment lines are kept in body.
        /// </summary>
        public bool AddLine(string line)
        {
            if (line == null || (!line.Trim().StartsWith("//") && line.Contains("[")))
                return false;

            if (line.Trim().Length > 0 && !line.Trim().StartsWith("//"))
            {
                string[] parts = line.Split('=');
                if (parts.Length > 1)
                {
                    if (parts[0].ToLower().Trim().StartsWith("window"))
                    {
                        WindowSection win = new WindowSection(parts);
                        windows.Add(win);
                    }
                }
            }
            else
            {
                // comment
                body.Add(line);
            }
            return true;
        }

        /// <summary>
        /// Returns false when no window has that number, which also ends the reading of that
        /// window's section.
        /// </summary>
        public bool AddLineToSection(int sectionNum, string line)
        {
            foreach (WindowSection window in windows)
            {
                if (window.windowNum == sectionNum)
                {
                    return window.AddLine(line);
                }
            }
            return false;
        }

        public void WriteData(StreamWriter writer)
        {
            writer.WriteLine(title);
            foreach (WindowSection win in windows)
                writer.WriteLine("Window" + Definitions.make2Digits(win.windowNum) + "=" + win.name);
            foreach (string line in body)
            {
                writer.WriteLine(line);
            }

            foreach (WindowSection win in windows)
                win.WriteData(writer);
        }
    }
}
