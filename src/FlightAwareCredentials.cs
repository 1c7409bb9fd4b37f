using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BellaRia
{
    public class FlightAwareCredentials : Form
    {

    }
}
