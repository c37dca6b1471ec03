/*
 * Entry point: creates an AGSAutoDetect and hands control to its Run method.
 */
namespace AGSAutoDetect
{
    class Program
    {
        static void Main(string[] args)
        {
            AGSAutoDetect agsAutoDetect = new AGSAutoDetect();
            agsAutoDetect.Run();
        }
    }
}
