using System.Collections.Generic;
using BellaRia.Database;

namespace BellaRia.KML
{
    public class KmlHandler
    {
        public string ExportTaxiMaps(List<Map> maps)
        {
            return null;
        }
    }

    public class Document
    {
    }
}
