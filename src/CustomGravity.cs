/*
 * Replaces Unity's built-in gravity on the Rigidbody with a per-object one. OnEnable turns
 * useGravity off, and each physics step adds globalGravity × gravityScale as an acceleration, so
 * mass has no effect. rigidBody must be assigned before enabling.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class CustomGravity : MonoBehaviour
{//Clase que anyade gravedad personalizada en los cuerpos fisicos
    public static float globalGravity = -9.81f;
    public Rigidbody rigidBody;
    public float gravityScale = 1.0f;

    void OnEnable()
    {
        rigidBody.useGravity = false;
    }
    void FixedUpdate()
    {
        Vector3 gravity = globalGravity * gravityScale * Vector3.up;
        rigidBody.AddForce(gravity, ForceMode.Acceleration);
    }
    
}
