/*
 * Stand-in for the network library, which no registry serves here. No server is reached: it keeps
 * whether the client is connected and in a room, and a random room is always found, connecting
 * first where the client is not connected. The host sets the state it starts in.
 */
namespace Photon.Pun
{
    public static class PhotonNetwork
    {
        public static bool IsConnected { get; set; }
        public static bool InRoom { get; set; }

        /// <summary>Leaves the server, and with it any room.</summary>
        public static void Disconnect()
        {
            IsConnected = false;
            InRoom = false;
        }

        public static bool JoinRandomRoom()
        {
            IsConnected = true;
            InRoom = true;
            return true;
        }
    }
}
