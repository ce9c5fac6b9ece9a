/*
 * Unity helpers for finding cameras, measuring a camera's view in world units and reading the
 * GPU's texture size limit on Android.
 */
using System;
using System.Linq;
using UnityEngine;

namespace DeadlyRun.UI.Controls
{
    public static class UITools
    {
        public static T[] FindActive<T>() where T : Component
        {
            return UnityEngine.Object.FindObjectsOfType(typeof(T)) as T[];
        }

        public static Camera FindCameraForLayer(int layer)
        {
            // Turns a layer number into its bit. For example, layer 5 gives 32, which is then
            // tested against each camera's culling mask.
            var layerMask = 1 << layer;
            // Returns the first camera that renders the layer, or null if none does.
            return FindActive<Camera>()
                .FirstOrDefault(
                    camera => (camera.cullingMask & layerMask) != 0
                );
        }

        /// <summary>
        /// Needs a camera that renders the layer. It maps the screen origin and a point one screen
        /// width across and one screen height below into world space, and Abs makes the width and
        /// height positive whatever the direction.
        /// </summary>
        public static Vector2 GetCameraWorldSize(int layer)
        {
            Camera _camera = FindCameraForLayer(layer);

            Vector3 topLeftFront = _camera.ScreenToWorldPoint(Vector3.zero);
            Vector3 bottomRightFront = _camera.ScreenToWorldPoint(new Vector3(
                _camera.pixelWidth,
                -_camera.pixelHeight,
                0
            ));

            return new Vector2(
                Mathf.Abs(bottomRightFront.x - topLeftFront.x),
                Mathf.Abs(topLeftFront.y - bottomRightFront.y)
            );
        }

        public static int GetMaxTextureSize()
        {
            // Calls GLES20.glGetIntegerv through Unity's Android Java bridge, so it needs an
            // Android player. The value is written into a one-int IntBuffer, and its first entry
            // is returned.
            using (AndroidJavaClass gl = new AndroidJavaClass("android.opengl.GLES20"))
            using (AndroidJavaClass buffer = new AndroidJavaClass("java.nio.IntBuffer"))
            {
                using (AndroidJavaObject array = buffer.CallStatic<AndroidJavaObject>("allocate", 1))
                {
                    int GL_MAX_TEXTURE_SIZE = gl.GetStatic<int>("GL_MAX_TEXTURE_SIZE");
                    gl.CallStatic("glGetIntegerv", GL_MAX_TEXTURE_SIZE, array);
                    return array.Call<int>("get", 0);
                }
            }
        }
    }
}
