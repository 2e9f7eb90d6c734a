/*
 * Plays the game's sounds for the menu and vibrates the pressing hand's controller with them.
 */
namespace PublicSecretServiceMenuByRenrotia.Menu
{
    public class SoundManager
    {
        /// <summary>
        /// Plays sound soundIndex on the local player at volume, and vibrates the pressing hand's
        /// controller (the left one when the menu is in the right hand) with strength for duration
        /// seconds.
        /// </summary>
        public static void PlaySound(int soundIndex, float volume, float strength, float duration)
        {
            GorillaTagger.Instance.PlaySound(soundIndex, volume);
            GorillaTagger.Instance.StartVibration(MenuLoader.Menupos == "RHand", strength, duration);
        }
    }
}
