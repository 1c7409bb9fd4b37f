/*
 * Declares plain enumerations for HTTP verbs, simulator versions, scenery parent kinds, operation
 * modes and traffic data sources, all numbered from zero by default.
 */
namespace BellaRia
{
    public enum HttpVerb
    {
        GET,
        POST
    }

    public enum SIMULATOR
    {
        FSX, FSX_SE, P3D_V1, P3D_V2, P3D_V3, P3D_V4, P3D_V5
    }

    public enum PARENT
    {
        SCENERYCFG, ADDONXML
    }

    public enum OPERATION_MODE
    {
        LIVE, SIMAI, HYBRID
    }

    public enum DATASOURCE
    {
        NONE, OPENSKY, REALTRAFFIC, FLIGHTAWARE
    }
}
