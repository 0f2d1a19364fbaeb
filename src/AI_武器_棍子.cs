/*
 * Adds no members to AI_武器_主_近战, so all of its behaviour comes from that base.
 */
using UnityEngine;

public class AI_武器_棍子 : AI_武器_主_近战
{

}
