/*
 * Defines the position and radius by which grid trigger checks measure contacts.
 */
using UnityEngine;

namespace TriggerSystem
{
    public interface ITriggerContact
    {
        Transform ContactTransform { get; }

        float ContactRadius { get; }
    }

    public interface IGridContact : ITriggerContact
    {
    }
}
