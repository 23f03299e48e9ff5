/*
 * GameState values select UI, collider and music behaviour; Mode lists further states.
 */
using UnityEngine;

public enum GameState
{
    main,
    game,
    over,
    quit
}
public enum Mode
{
    idle,
    ice,
    hide,
    Move,
    mix
}
