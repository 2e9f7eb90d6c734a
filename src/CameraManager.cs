/*
 * Lets the player spawn a hand-held camera, aim it and remove it with the right controller's
 * buttons. Each call to LoadCameraMod checks three buttons. Grip creates a holder cube and a
 * camera inside it if they are missing, then moves the holder to the right hand. Secondary
 * destroys the holder and camera together, and primary destroys only the camera. Two static flags
 * record what exists, so nothing is created twice.
 */
using easyInputs;
using GorillaLocomotion;
using System;
using UnityEngine;

namespace PublicSecretServiceMenuByRenrotia.Menu
{
    public class CameraManager
    {
        public static bool SpawnedCameraHolder;
        public static bool SpawnedCamera;
        public static GameObject CameraHolder;
        public static GameObject CameraObject;

        public static void LoadCameraMod()
        {
            if (EasyInputs.GetGripButtonDown(EasyHand.RightHand)) // enable camera
            {
                if (!SpawnedCameraHolder)
                {
                    // spawn camera holder
                    CameraHolder = GameObject.CreatePrimitive(PrimitiveType.Cube);
                    // The collider is removed so the holder does not physically collide with
                    // anything.
                    UnityEngine.Object.Destroy(CameraHolder.GetComponent<BoxCollider>());
                    CameraHolder.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                    CameraHolder.GetComponent<Renderer>().material = MenuLoader.BackColorMat;
                    CameraHolder.transform.position = Player.Instance.rightHandTransform.position;
                    SpawnedCameraHolder = true;
                }

                if (!SpawnedCamera)
                {
                    CameraObject = new GameObject("Main Camera");
                    Camera camera = CameraObject.AddComponent<Camera>();
                    CameraObject.transform.parent = CameraHolder.transform;
                    CameraObject.transform.position = CameraHolder.transform.position;
                    CameraObject.transform.localRotation = Quaternion.identity;
                    // The MainCamera tag makes Unity's Camera.main return this camera.
                    CameraObject.tag = "MainCamera";
                    // Turned 180 degrees about y, so it looks opposite the holder's forward axis;
                    // the 0.01 near clip keeps very close objects visible.
                    CameraObject.transform.Rotate(0, 180, 0);
                    camera.fieldOfView = 120f;
                    camera.nearClipPlane = 0.01f;
                    SpawnedCamera = true;
                }

                // Runs on every grip press, so each press moves an existing holder to the right
                // hand; between presses it stays where it was left.
                CameraHolder.transform.position = Player.Instance.rightHandTransform.position;
                CameraHolder.transform.rotation = Player.Instance.rightHandTransform.rotation;
            }

            if (EasyInputs.GetSecondaryButtonDown(EasyHand.RightHand)) // Destroy camera
            {
                // Needs both flags, so if only the holder remains this press does nothing;
                // destroying the holder also destroys the camera parented to it.
                if (SpawnedCamera && SpawnedCameraHolder)
                {
                    UnityEngine.Object.Destroy(CameraHolder);
                    SpawnedCamera = false;
                    SpawnedCameraHolder = false;
                }
            }

            if (EasyInputs.GetPrimaryButtonDown(EasyHand.RightHand)) // Destroy the camera but keep the holder
            {
                // Keeps the holder, so the next grip press creates a new camera inside it.
                if (SpawnedCamera)
                {
                    UnityEngine.Object.Destroy(CameraObject);
                    SpawnedCamera = false;
                }
            }
        }
    }
}
