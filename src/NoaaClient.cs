namespace BellaRia
{
    public class NoaaClient
    {
    }
}
