namespace BellaRia
{
    public class GoogleTimeClient
    {
    }
}
