using System.Collections.Generic;

namespace BellaRia
{
    /// <summary>
    /// The default model title for each aircraft type code.
    /// </summary>
    public class DefaultAcModels
    {
        public List<DefaultModelAssignment> modelList = new List<DefaultModelAssignment>();
    }

    public class DefaultModelAssignment
    {
        public string ICAO;
        public string defaultModel;
    }
}
