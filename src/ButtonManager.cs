/*
 * Builds the menu's touch buttons and checks them for presses. Each Draw method takes a ref to the
 * caller's button field. When that field is null, it builds the button through the matching Create
 * method. It then looks for the pressing hand within 0.01 units of the button and, if the shared
 * cooldown has passed, acts on the press: it toggles a ref bool, sets a page, or tells Photon to
 * leave or join a room. Toggle and page presses destroy MenuLoader.menu and call MenuLoader.Draw,
 * so every button is rebuilt with its new colour or page. All buttons share one static
 * lastClickTime and handPosition, so a press on any button blocks every other button until the
 * cooldown ends.
 */
using PublicSecretServiceMenuByRenrotia.Menu;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace PublicSecretServiceMenuByRenrotia.Menu
{
    /// <summary>
    /// Holds only static state, so every button in the menu shares the same cooldown, colours and
    /// hand position.
    /// </summary>
    public class ButtonManager
    {
        /// <summary>
        /// Subtracted from every button's buttonypos when it is placed, so it shifts all buttons
        /// along the list together.
        /// </summary>
        private static float offset;
        /// <summary>
        /// Seconds that must pass after any accepted press before another is accepted; after a
        /// press at Time.time 10.0, the next is taken only once Time.time exceeds 10.25.
        /// </summary>
        public static float cooldownDuration = 0.25f;
        public static float proximityRange = 0.025f;
        /// <summary>
        /// Time.time of the last accepted press on any button. Each Draw method sets it before
        /// redrawing, so other colliders found in the same overlap pass fail the cooldown test and
        /// cannot fire the button twice.
        /// </summary>
        public static float lastClickTime = 0f;
        /// <summary>
        /// Colour for buttons whose flag is on; the two mod-button builders choose between this and
        /// ButtonNotClicked from the flag, and the leave button always uses it.
        /// </summary>
        public static Color ButtonClicked;
        /// <summary>
        /// Position of the pressing hand, written by whichever Draw method runs; if Menupos matches
        /// none of the three checked values, it keeps the last value written.
        /// </summary>
        public static Vector3 handPosition;
        /// <summary>
        /// When true, every accepted press plays sound 53 through SoundManager.
        /// </summary>
        public static bool SSButtonHit = false;
        public static Color ButtonNotClicked;

        /// <summary>
        /// Toggle button. row picks the column: 1 builds it with CreateModButton, 2 with
        /// CreateModButton2, and any other value builds nothing. flag is passed by ref, so a press
        /// flips the caller's own flag rather than a copy.
        /// </summary>
        public static void DrawModButton(ref GameObject ButtonObj, int row, float textypos, float buttonypos, string text, ref bool flag, int thingnum) // Draw a mod button
        {
            if (MenuLoader.menu != null) // If the menu is not null, we can draw the button
            {
                // The button lives under MenuLoader.menu, so once the menu has been destroyed,
                // Unity reports the old reference as null and this rebuilds the button against the
                // new menu.
                if (ButtonObj == null)
                {
                    if (row == 1)
                    {
                        ButtonObj = CreateModButton(text, textypos, buttonypos, ref flag); // Create the button it hasnt been drawn
                    }
                    else if (row == 2)
                    {
                        ButtonObj = CreateModButton2(text, textypos, buttonypos, ref flag); // Create the button it hasnt been drawn
                    }
                }

                // The menu is held in one hand and pressed with the other: LHand reads the right
                // hand's trigger collider, RHand the left's, and Test the right's.
                if (MenuLoader.Menupos == "LHand")
                {
                    handPosition = GorillaTagger.Instance.rightHandTriggerCollider.transform.position;
                }

                if (MenuLoader.Menupos == "RHand")
                {
                    handPosition = GorillaTagger.Instance.leftHandTriggerCollider.transform.position;
                }

                if (MenuLoader.Menupos == "Test")
                {
                    handPosition = GorillaTagger.Instance.rightHandTriggerCollider.transform.position;
                }

                // Collects every collider within 0.01 units of the hand; the loop below only
                // reacts when one of them belongs to this button's object.
                Collider[] touchingButton = Physics.OverlapSphere(handPosition, 0.01f);
                foreach (Collider col in touchingButton)
                {
                    // A press needs both contact and Time.time more than cooldownDuration past the
                    // last press on any button.
                    if (col.gameObject == ButtonObj.gameObject && (Time.time - lastClickTime > cooldownDuration))
                    {
                        if (SSButtonHit)
                        {
                            SoundManager.PlaySound(53, 0.15f, 0.2f, 0.3f); // play sound
                        }

                        flag = !flag; // toggle the button setting

                        // change the button color
                        ButtonObj.GetComponent<Renderer>().material.color = flag ? ButtonClicked : ButtonNotClicked;
                        lastClickTime = Time.time; // update the last click time to the current time

                        GameObject.Destroy(MenuLoader.menu); // Destroy the menu and reload it so that the button changes color
                        MenuLoader.menu = null;
                        // Draw rebuilds the whole menu; the old ButtonObj goes with its destroyed
                        // parent, so the next call creates a fresh button coloured from the new
                        // flag value.
                        MenuLoader.Draw();
                    }
                }
            }
        }

        /// <summary>
        /// Category button: a press stores pagekey in MenuLoader.pagekey and redraws the menu so
        /// the chosen category is shown.
        /// </summary>
        public static void DrawPageButton(ref GameObject ButtonObj, float textypos, float buttonypos, string text, int pagekey) // Draw a page button
        {
            if (MenuLoader.menu != null) // If the menu is not null, we can draw the button
            {
                if (ButtonObj == null)
                {
                    ButtonObj = CreatePageButton(text, textypos, buttonypos); // Create the button it hasnt been drawn
                }

                if (MenuLoader.Menupos == "LHand")
                {
                    handPosition = GorillaTagger.Instance.rightHandTriggerCollider.transform.position;
                }

                if (MenuLoader.Menupos == "RHand")
                {
                    handPosition = GorillaTagger.Instance.leftHandTriggerCollider.transform.position;
                }

                if (MenuLoader.Menupos == "Test")
                {
                    handPosition = GorillaTagger.Instance.rightHandTriggerCollider.transform.position;
                }

                Collider[] touchingButton = Physics.OverlapSphere(handPosition, 0.01f);
                foreach (Collider col in touchingButton)
                {
                    if (col.gameObject == ButtonObj.gameObject && (Time.time - lastClickTime > cooldownDuration))
                    {
                        if (SSButtonHit)
                        {
                            SoundManager.PlaySound(53, 0.15f, 0.2f, 0.3f); // play sound
                        }
                        lastClickTime = Time.time; // update the last click time to the current time

                        MenuLoader.pagekey = pagekey;

                        // Every category's sub-page is reset to "1", so switching category always
                        // opens its first page rather than one left over from earlier browsing.
                        MenuLoader.PlayerPage = "1";
                        MenuLoader.ServerPage = "1";
                        MenuLoader.OPPage = "1";
                        MenuLoader.ClientPage = "1";

                        MenuLoader.SettingsPage = "1";

                        GameObject.Destroy(MenuLoader.menu); // Destroy the menu and reload it to show the new page
                        MenuLoader.menu = null;
                        MenuLoader.Draw();
                        lastClickTime = Time.time; // update the last click time to the current time
                    }
                }
            }
        }

        /// <summary>
        /// Arrow button that scrolls a list: the caller passes currentPage, the page string to
        /// change, by ref, and newPage is the value written to it on a press. leftorright picks the
        /// side, as CreateModPageButton decides.
        /// </summary>
        public static void DrawModPageButton(ref GameObject ButtonObj, string leftorright, ref string currentPage, string newPage) // Draw a mod page button
        {
            if (MenuLoader.menu != null) // If the menu is not null, we can draw the button
            {
                if (ButtonObj == null)
                {
                    ButtonObj = CreateModPageButton(leftorright); // Create the button it hasnt been drawn
                }

                if (MenuLoader.Menupos == "LHand")
                {
                    handPosition = GorillaTagger.Instance.rightHandTriggerCollider.transform.position;
                }

                if (MenuLoader.Menupos == "RHand")
                {
                    handPosition = GorillaTagger.Instance.leftHandTriggerCollider.transform.position;
                }

                if (MenuLoader.Menupos == "Test")
                {
                    handPosition = GorillaTagger.Instance.rightHandTriggerCollider.transform.position;
                }

                Collider[] touchingButton = Physics.OverlapSphere(handPosition, 0.01f);
                foreach (Collider col in touchingButton)
                {
                    if (col.gameObject == ButtonObj.gameObject && (Time.time - lastClickTime > cooldownDuration))
                    {
                        if (SSButtonHit)
                        {
                            SoundManager.PlaySound(53, 0.15f, 0.2f, 0.3f); // play sound
                        }
                        lastClickTime = Time.time; // update the last click time to the current time
                        // Written through the ref, so the caller's own page variable already holds
                        // the new value when the menu is redrawn below.
                        currentPage = newPage;

                        GameObject.Destroy(MenuLoader.menu); // Destroy the menu and reload it to show the new page
                        MenuLoader.menu = null;
                        MenuLoader.Draw();
                        lastClickTime = Time.time; // update the last click time to the current time
                    }
                }
            }
        }

        /// <summary>
        /// Leave button: a press disconnects from Photon, and the menu is not redrawn here.
        /// </summary>
        public static void DrawQuickLeaveButton(ref GameObject ButtonObj) // Draw the quick leave button
        {
            if (MenuLoader.menu != null) // If the menu is not null, we can draw the button
            {
                if (ButtonObj == null)
                {
                    ButtonObj = CreateLeaveButton(); // Create the button it hasnt been drawn
                }

                if (MenuLoader.Menupos == "LHand")
                {
                    handPosition = GorillaTagger.Instance.rightHandTriggerCollider.transform.position;
                }

                if (MenuLoader.Menupos == "RHand")
                {
                    handPosition = GorillaTagger.Instance.leftHandTriggerCollider.transform.position;
                }

                if (MenuLoader.Menupos == "Test")
                {
                    handPosition = GorillaTagger.Instance.rightHandTriggerCollider.transform.position;
                }

                Collider[] touchingButton = Physics.OverlapSphere(handPosition, 0.01f);
                foreach (Collider col in touchingButton)
                {
                    if (col.gameObject == ButtonObj.gameObject && (Time.time - lastClickTime > cooldownDuration))
                    {
                        if (SSButtonHit)
                        {
                            SoundManager.PlaySound(53, 0.15f, 0.2f, 0.3f); // play sound
                        }
                        lastClickTime = Time.time; // update the last click time to the current time

                        // Disconnects the client from the Photon server, which also takes it out
                        // of any room it is in.
                        Photon.Pun.PhotonNetwork.Disconnect();
                        lastClickTime = Time.time; // update the last click time to the current time
                    }
                }
            }
        }

        /// <summary>
        /// Join button: a press asks Photon to join a random room; Photon reports the outcome
        /// through its own callbacks, not through this method.
        /// </summary>
        public static void DrawQuickJoinButton(ref GameObject ButtonObj) // Draw the quick join button
        {
            if (MenuLoader.menu != null) // If the menu is not null, we can draw the button
            {
                if (ButtonObj == null)
                {
                    ButtonObj = CreateJoinButton(); // Create the button it hasnt been drawn
                }

                if (MenuLoader.Menupos == "LHand")
                {
                    handPosition = GorillaTagger.Instance.rightHandTriggerCollider.transform.position;
                }

                if (MenuLoader.Menupos == "RHand")
                {
                    handPosition = GorillaTagger.Instance.leftHandTriggerCollider.transform.position;
                }

                if (MenuLoader.Menupos == "Test")
                {
                    handPosition = GorillaTagger.Instance.rightHandTriggerCollider.transform.position;
                }

                Collider[] touchingButton = Physics.OverlapSphere(handPosition, 0.01f);
                foreach (Collider col in touchingButton)
                {
                    if (col.gameObject == ButtonObj.gameObject && (Time.time - lastClickTime > cooldownDuration))
                    {
                        if (SSButtonHit)
                        {
                            SoundManager.PlaySound(53, 0.15f, 0.2f, 0.3f); // play sound
                        }
                        lastClickTime = Time.time; // update the last click time to the current time

                        Photon.Pun.PhotonNetwork.JoinRandomRoom();
                        lastClickTime = Time.time; // update the last click time to the current time
                    }
                }
            }
        }

        //Creation

        private static GameObject CreateModButton(string Text, float textypos, float buttonypos, ref bool Mod) // Create a mod button in the first row
        {
            // Builds a first-column toggle button as a cube under MenuLoader.menu, puts its label
            // on MenuLoader.canvasObj, and colours it from Mod so a rebuilt menu shows each flag's
            // current state.
            GameObject Button = GameObject.CreatePrimitive(PrimitiveType.Cube); // Button
            UnityEngine.Object.Destroy(Button.GetComponent<Rigidbody>());
            // A trigger collider lets the hand pass into the button while the overlap check in the
            // Draw methods still finds it.
            Button.GetComponent<BoxCollider>().isTrigger = true;
            // Parenting to the menu makes the button move with the menu and be destroyed with it
            // on each redraw; copying the rotation lines it up with the menu face.
            Button.transform.parent = MenuLoader.menu.transform;
            Button.transform.rotation = MenuLoader.menu.transform.rotation;
            // Scale and position are in the menu's local space: x sets the button slightly off the
            // menu face, y 0.204 puts it in the first column, and z is buttonypos minus offset,
            // its place along the list.
            Button.transform.localScale = new Vector3(0.09f, 0.56404f, 0.1f);
            Button.transform.localPosition = new Vector3(0.058f, 0.2040003f, buttonypos - offset);

            // text
            GameObject textObject = new GameObject();
            // The label goes under the shared canvas rather than the button, so it does not
            // inherit the button's uneven scale; textypos sets its place along the list.
            textObject.transform.parent = MenuLoader.canvasObj.transform; // add text parent
            Text text = textObject.AddComponent<Text>(); // Add text so we can see on the button what button does what
            text.font = Resources.GetBuiltinResource<Font>("Arial.ttf"); // set font
            text.text = Text;
            text.color = Color.white;
            text.fontSize = 1; // set correct font size
            text.alignment = TextAnchor.MiddleCenter;
            // Best fit with a minimum size of 0 lets the label shrink as far as needed to fit the
            // 0.28 by 0.05 rect, so long names shrink instead of overflowing.
            text.resizeTextForBestFit = true;
            text.resizeTextMinSize = 0;
            RectTransform textRect = text.GetComponent<RectTransform>();
            textRect.localPosition = Vector3.zero;
            textRect.sizeDelta = new Vector2(0.28f, 0.05f);
            textRect.localScale = new Vector3(0.5f, 0.5f, 1f);
            textRect.localPosition = new Vector3(0.01035f, 0.05258006f, textypos);
            // The label's rotation is built from the button's and turned by fixed Euler angles, so
            // it stays lined up with the menu whichever way the menu faces.
            textRect.rotation = Button.transform.rotation * Quaternion.Euler(180f, 90f, 90f);

            // Each button gets its own Standard material, so changing one button's colour leaves
            // the others alone; zero glossiness keeps it matte.
            Button.GetComponent<Renderer>().material = new Material(Shader.Find("Standard"));
            Button.GetComponent<Renderer>().material.SetFloat("_Glossiness", 0f);
            Button.GetComponent<Renderer>().material.color = Mod ? ButtonClicked : ButtonNotClicked;
            return Button; // Return the button
        }

        /// <summary>
        /// Same as CreateModButton, but for the second column: the button sits at y -0.436 and its
        /// label at y -0.12022 in their parents' spaces.
        /// </summary>
        private static GameObject CreateModButton2(string Text, float textypos, float buttonypos, ref bool Mod) // Create a mod button in the second row
        {
            GameObject Button = GameObject.CreatePrimitive(PrimitiveType.Cube); // Button
            UnityEngine.Object.Destroy(Button.GetComponent<Rigidbody>());
            Button.GetComponent<BoxCollider>().isTrigger = true;
            Button.transform.parent = MenuLoader.menu.transform;
            Button.transform.rotation = MenuLoader.menu.transform.rotation;
            Button.transform.localScale = new Vector3(0.09f, 0.56404f, 0.1f);
            Button.transform.localPosition = new Vector3(0.058f, -0.4359999f, buttonypos - offset);

            // text
            GameObject textObject = new GameObject();
            textObject.transform.parent = MenuLoader.canvasObj.transform; // add text parent
            Text text = textObject.AddComponent<Text>(); // Add text so we can see on the button what button does what
            text.font = Resources.GetBuiltinResource<Font>("Arial.ttf"); // set font
            text.text = Text;
            text.color = Color.white;
            text.fontSize = 1; // set correct font size
            text.alignment = TextAnchor.MiddleCenter;
            text.resizeTextForBestFit = true;
            text.resizeTextMinSize = 0;
            RectTransform textRect = text.GetComponent<RectTransform>();
            textRect.localPosition = Vector3.zero;
            textRect.sizeDelta = new Vector2(0.28f, 0.05f);
            textRect.localScale = new Vector3(0.5f, 0.5f, 1f);
            textRect.localPosition = new Vector3(0.01035f, -0.12022f, textypos);
            textRect.rotation = Button.transform.rotation * Quaternion.Euler(180f, 90f, 90f);

            Button.GetComponent<Renderer>().material = new Material(Shader.Find("Standard"));
            Button.GetComponent<Renderer>().material.SetFloat("_Glossiness", 0f);
            Button.GetComponent<Renderer>().material.color = Mod ? ButtonClicked : ButtonNotClicked;
            return Button; // Return the button
        }

        /// <summary>
        /// Category button: shorter than a mod button (y scale 0.4), placed at y 0.75, and always
        /// drawn in ButtonNotClicked since it has no on state.
        /// </summary>
        private static GameObject CreatePageButton(string Text, float textypos, float buttonypos) // Create a page button
        {
            GameObject Button = GameObject.CreatePrimitive(PrimitiveType.Cube); // Button
            UnityEngine.Object.Destroy(Button.GetComponent<Rigidbody>());
            Button.GetComponent<BoxCollider>().isTrigger = true;
            Button.transform.parent = MenuLoader.menu.transform;
            Button.transform.rotation = MenuLoader.menu.transform.rotation;
            Button.transform.localScale = new Vector3(0.09f, 0.4f, 0.1f);
            Button.transform.localPosition = new Vector3(0.058f, 0.75f, buttonypos - offset);

            // text
            GameObject textObject = new GameObject();
            textObject.transform.parent = MenuLoader.canvasObj.transform; // add text parent
            Text text = textObject.AddComponent<Text>(); // Add text so we can see on the button what button does what
            text.font = Resources.GetBuiltinResource<Font>("Arial.ttf"); // set font
            text.text = Text;
            text.color = Color.white;
            text.fontSize = 1; // set correct font size
            text.alignment = TextAnchor.MiddleCenter;
            text.resizeTextForBestFit = true;
            text.resizeTextMinSize = 0;
            RectTransform textRect = text.GetComponent<RectTransform>();
            textRect.localPosition = Vector3.zero;
            textRect.sizeDelta = new Vector2(0.28f, 0.05f);
            textRect.localScale = new Vector3(0.5f, 0.5f, 1f);
            textRect.localPosition = new Vector3(0.01035f, 0.2f, textypos);
            textRect.rotation = Button.transform.rotation * Quaternion.Euler(180f, 90f, 90f);

            Button.GetComponent<Renderer>().material = new Material(Shader.Find("Standard"));
            Button.GetComponent<Renderer>().material.SetFloat("_Glossiness", 0f);
            Button.GetComponent<Renderer>().material.color = ButtonNotClicked;
            return Button; // Return the button
        }

        /// <summary>
        /// Unlabelled arrow button: "L" puts it at y 0.652 and any other string puts it at y -0.89,
        /// both at z -0.35 on the menu.
        /// </summary>
        private static GameObject CreateModPageButton(string leftorright) // Create a mod page button
        {
            GameObject Button = GameObject.CreatePrimitive(PrimitiveType.Cube); // Button
            UnityEngine.Object.Destroy(Button.GetComponent<Rigidbody>());
            Button.GetComponent<BoxCollider>().isTrigger = true;
            Button.transform.parent = MenuLoader.menu.transform;
            Button.transform.rotation = MenuLoader.menu.transform.rotation;
            Button.transform.localScale = new Vector3(0.09f, 0.15f, 0.1f);
            if (leftorright == "L") { Button.transform.localPosition = new Vector3(0.058f, 0.652f, -0.35f); } else { Button.transform.localPosition = new Vector3(0.058f, -0.89f, -0.35f); }
            Button.GetComponent<Renderer>().material = new Material(Shader.Find("Standard"));
            Button.GetComponent<Renderer>().material.SetFloat("_Glossiness", 0f);
            Button.GetComponent<Renderer>().material.color = ButtonNotClicked;
            return Button; // Return the button
        }

        /// <summary>
        /// Unlabelled leave button at y -0.89, z 0.4, always in the ButtonClicked colour.
        /// </summary>
        private static GameObject CreateLeaveButton() // Create the leave button
        {
            GameObject Button = GameObject.CreatePrimitive(PrimitiveType.Cube); // Button
            UnityEngine.Object.Destroy(Button.GetComponent<Rigidbody>());
            Button.GetComponent<BoxCollider>().isTrigger = true;
            Button.transform.parent = MenuLoader.menu.transform;
            Button.transform.rotation = MenuLoader.menu.transform.rotation;
            Button.transform.localScale = new Vector3(0.09f, 0.15f, 0.1f);
            Button.transform.localPosition = new Vector3(0.058f, -0.89f, 0.4f);
            Button.GetComponent<Renderer>().material = new Material(Shader.Find("Standard"));
            Button.GetComponent<Renderer>().material.SetFloat("_Glossiness", 0f);
            Button.GetComponent<Renderer>().material.color = ButtonClicked;
            return Button; // Return the button
        }

        /// <summary>
        /// Unlabelled join button beside the leave button (z 0.27 against 0.4), always green.
        /// </summary>
        private static GameObject CreateJoinButton() // Create the join button
        {
            GameObject Button = GameObject.CreatePrimitive(PrimitiveType.Cube); // Button
            UnityEngine.Object.Destroy(Button.GetComponent<Rigidbody>());
            Button.GetComponent<BoxCollider>().isTrigger = true;
            Button.transform.parent = MenuLoader.menu.transform;
            Button.transform.rotation = MenuLoader.menu.transform.rotation;
            Button.transform.localScale = new Vector3(0.09f, 0.15f, 0.1f);
            Button.transform.localPosition = new Vector3(0.058f, -0.89f, 0.27f);
            Button.GetComponent<Renderer>().material = new Material(Shader.Find("Standard"));
            Button.GetComponent<Renderer>().material.SetFloat("_Glossiness", 0f);
            Button.GetComponent<Renderer>().material.color = Color.green;
            return Button; // Return the button
        }
    }
}
