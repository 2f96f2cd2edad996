/*
 * Response envelope with a string status code and payload items, plus server address and key.
 */
namespace ElteRio
{
    public class KnOperResult
    {
        public string Status;
        public object[] data;
    }

    public class DisposedServer
    {
        public string apiHost; //账户服务器IP和端口  
        public string secretKey; //账户密钥 
    }
}
