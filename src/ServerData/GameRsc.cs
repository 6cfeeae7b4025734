/*
 * Plain record holding id, url and crc as strings.
 */
namespace ServerData
{
    public class GameRsc
    {
        public string id;
        public string url;
        public string crc;
        public GameRsc()
        {
        }

    }
}
