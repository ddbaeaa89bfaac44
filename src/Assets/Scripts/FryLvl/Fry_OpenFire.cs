/*
 * Drives the stove flame particle system from messages. "OPEN_FIRE" and "CLOSE_FIRE" start and
 * stop the system. "ADD_FIRE" and "REDUCE_FIRE" change the emitter shape radius in 0.5 steps.
 */
using UnityEngine;

public class Fry_OpenFire : MonoBehaviour
{
    private ParticleSystem.ShapeModule shapeModule;

    private void Awake()
    {
        MessageCenter.AddMsgListener("OPEN_FIRE", OpenFire);
        MessageCenter.AddMsgListener("CLOSE_FIRE", CloseFire);
        //增减火
        MessageCenter.AddMsgListener("ADD_FIRE", AddFire);
        MessageCenter.AddMsgListener("REDUCE_FIRE", ReduceFire);

        // ShapeModule is Unity's accessor struct onto the system, so writing radius on this cached
        // copy still changes the live emitter.
        shapeModule = GetComponent<ParticleSystem>().shape;
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("OPEN_FIRE", OpenFire);
        MessageCenter.RemoveMsgListener("CLOSE_FIRE", CloseFire);

        MessageCenter.RemoveMsgListener("ADD_FIRE", AddFire);
        MessageCenter.RemoveMsgListener("REDUCE_FIRE", ReduceFire);
    }

    private void OpenFire(MessageEntity msgEntity)
    {
        GetComponent<ParticleSystem>().Play();
    }

    private void CloseFire(MessageEntity msgEntity)
    {
        GetComponent<ParticleSystem>().Stop();
    }

    private void AddFire(MessageEntity msgEntity)
    {
        shapeModule.radius += 0.5f;
    }

    private void ReduceFire(MessageEntity msgEntity)
    {
        // There is no lower bound here, so each message shrinks the radius by another 0.5.
        shapeModule.radius -= 0.5f;
    }
}
