/// <summary>
/// Where the master server is: this machine unless set otherwise.
/// </summary>
public class NetworkSettings
{
    public static string MASTER_IP = "127.0.0.1";
    public static int MASTER_PORT = 7777;
}
