/*
 * Adds no members to AI_武器_投射物, so it fires projectiles exactly as that base does.
 */
using UnityEngine;

public class AI_武器_石头 : AI_武器_投射物
{

}
