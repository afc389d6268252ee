// Stand-in for the StartApp ad SDK: there is no ad network here, so each ad shown or loaded is a line.
namespace StartApp
{
    public class StartAppWrapper
    {
        public static void showAd()
        {
            System.Console.WriteLine("Ad: shown");
        }

        public static void loadAd()
        {
            System.Console.WriteLine("Ad: loaded");
        }
    }
}
