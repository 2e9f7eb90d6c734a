/*
 * The mod's start: the plug-in loader creates this class inside the game, and the game calls its
 * Update once a frame.
 */
using BepInEx;
using PublicSecretServiceMenuByRenrotia.Menu;

namespace PublicSecretServiceMenuByRenrotia
{
    [BepInPlugin("com.renrotia.publicsecretservicemenu", "Public Secret Service Menu", "1.0.0")]
    public class Plugin : BaseUnityPlugin
    {
        void Update()
        {
            MenuLoader.LoadMenu();
        }
    }
}
