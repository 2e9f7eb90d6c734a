/*
 * Stand-in for the controller input library, which no registry serves here. A button reads as down
 * for as long as the host holds it with SetHeld.
 */
namespace easyInputs
{
    public enum EasyHand { LeftHand, RightHand }

    public static class EasyInputs
    {
        static readonly bool[] grip = new bool[2], primary = new bool[2], secondary = new bool[2];

        /// <summary>For the host: which of the hand's buttons are held from now on.</summary>
        public static void SetHeld(EasyHand hand, bool gripHeld, bool primaryHeld, bool secondaryHeld)
        {
            grip[(int)hand] = gripHeld;
            primary[(int)hand] = primaryHeld;
            secondary[(int)hand] = secondaryHeld;
        }

        public static bool GetGripButtonDown(EasyHand hand) => grip[(int)hand];
        public static bool GetPrimaryButtonDown(EasyHand hand) => primary[(int)hand];
        public static bool GetSecondaryButtonDown(EasyHand hand) => secondary[(int)hand];
    }
}
