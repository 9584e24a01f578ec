using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the current GameState. SetState deactivates it and activates the state of the given type;
/// one instance of each type is kept for the whole run.
/// </summary>
public class GameStateManager
{
    private GameState state;
    private Dictionary<Type, GameState> states = new Dictionary<Type, GameState>();

    public GameState State
    {
        get { return state; }
    }

    public void SetState(Type stateType)
    {
        if (stateType == null || !typeof(GameState).IsAssignableFrom(stateType))
        {
            Debug.LogError("ERROR: (GameStateManager) " + stateType + " is not a GameState");
            return;
        }

        GameState newState;
        if (!states.TryGetValue(stateType, out newState))
        {
            newState = (GameState)Activator.CreateInstance(stateType);
            states.Add(stateType, newState);
        }

        if (state != null)
        {
            state.Deactivate();
        }
        state = newState;
        state.Activate();
    }
}
