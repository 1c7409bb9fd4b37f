namespace BellaRia
{
    public class ADSBExRestClient
    {
        public string EndPoint { get; set; }

        public ADSBExResponse MakeRequest()
        {
            return null;
        }
    }
}
