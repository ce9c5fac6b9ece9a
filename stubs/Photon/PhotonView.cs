// Stands in for Photon PUN classic's PhotonView, PhotonTargets and PunRPC. This machine is every player, so an
// RPC runs the [PunRPC] methods of that name on the view's object, here and at once.
using System;
using System.Reflection;

public class PhotonView : Photon.MonoBehaviour
{
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        foreach (var component in GetComponents<UnityEngine.MonoBehaviour>())
            foreach (var method in component.GetType().GetMethods(flags))
                if (method.Name == methodName && method.IsDefined(typeof(PunRPC), true))
                    method.Invoke(component, parameters);
    }
}

/// <summary>Who an RPC reaches: AllBuffered also reaches players who join later.</summary>
public enum PhotonTargets { All, AllBuffered }

/// <summary>Marks a method an RPC may call.</summary>
[AttributeUsage(AttributeTargets.Method)]
public sealed class PunRPC : Attribute { }
