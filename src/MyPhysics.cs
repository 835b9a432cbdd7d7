/*
 * A hand-rolled circle overlap test against pooled game objects rather than Unity colliders. It
 * scans snake bodies and power-ups held in ObjectManager's lists, depending on which of those
 * layers the mask includes, and writes hits into the caller's array without allocating. A hit is
 * an object in the Scened group whose center lies closer than the query radius plus its own
 * colliderRadius.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyPhysics
{
    public static int OverlapCircleNonAlloc(Vector2 point, float radius, ExtendGameObject[] results, int layerMask)
    {
        int resultCount = 0;
        // Bits are built from layer names; of these, the body and power-up bits decide which lists
        // are scanned.
        int layerWall = 1 << LayerMask.NameToLayer("WallLayer");
        int LayerSnakeHead = 1 << LayerMask.NameToLayer("SnakeHeadLayer");
        int LayerSnakeBody = 1 << LayerMask.NameToLayer("SnakeBodyLayer");
        int LayerCandy = 1 << LayerMask.NameToLayer("CandyLayer");
        int LayerLargeCandy = 1 << LayerMask.NameToLayer("LargeCandyLayer");
        int LayerPowerUps = 1 << LayerMask.NameToLayer("PowerUpsLayer");

        //---處理Body Layer---
        if ((layerMask & LayerSnakeBody) == LayerSnakeBody)
        {
            List<ExtendGameObject> bodylist = UnitySingletonPersistent<ObjectManager>.Instance.bodyObjectList;
            int bodyCount = bodylist.Count;

            for (int index = 0; index < bodyCount; index++)
            {
                ExtendGameObject target = bodylist[index];
                if (target.groupName == GROUPNAME.Scened)
                {
                    // Compared squared to avoid a square root: query radius 50 and body radius 30
                    // hit when the squared distance is below 6400.
                    if ((point - (Vector2)target.transform.position).sqrMagnitude < Mathf.Pow(radius + ((SnakeBody)target.mainBehaviour).colliderRadius, 2) )
                    {
                        results[resultCount] = target;
                        resultCount++;

                        // Returns as soon as the array is full; since bodies are scanned first,
                        // they can fill it before any power-up is checked.
                        if (resultCount == results.Length)
                        {
                            return resultCount;
                        }
                    }
                }
            }
        }

        //---處理PowerUps Layer---
        if ((layerMask & LayerPowerUps) == LayerPowerUps)
        {
            List<ExtendGameObject> powerupslist = UnitySingletonPersistent<ObjectManager>.Instance.pooledExtendObjects;
            int pooledCount = powerupslist.Count;
            for (int index = 0; index < pooledCount; index++)
            {
                ExtendGameObject target = powerupslist[index];
                if (target.groupName == GROUPNAME.Scened)
                {
                    // Only the listed power-up types count; mainBehaviour is then cast to PowerUps
                    // to read its radius.
                    if (target.objectType == OBJECTTYPE.POWERUPSCHANGESKIN ||
                        target.objectType == OBJECTTYPE.POWERUPSCHEST ||
                        target.objectType == OBJECTTYPE.POWERUPSCOIN ||
                        target.objectType == OBJECTTYPE.POWERUPSCOLORDIAMOND ||
                        target.objectType == OBJECTTYPE.POWERUPSDIAMOND ||
                        target.objectType == OBJECTTYPE.POWERUPSGROWUP ||
                        target.objectType == OBJECTTYPE.POWERUPSKEY ||
                        target.objectType == OBJECTTYPE.POWERUPSMOUTHUP ||
                        target.objectType == OBJECTTYPE.POWERUPSSPEEDUP ||
                        target.objectType == OBJECTTYPE.POWERUPSADDTIME ||
                        target.objectType == OBJECTTYPE.POWERUPSSPREADCANDY)
                    {

                        if ((point - (Vector2)target.transform.position).sqrMagnitude < Mathf.Pow(radius + ((PowerUps)target.mainBehaviour).colliderRadius, 2))
                        {
                            results[resultCount] = target;
                            resultCount++;

                            if (resultCount == results.Length)
                            {
                                return resultCount;
                            }
                        }

                    }
                }
            }
        }

        // The count tells how many leading entries of results are valid; later entries keep their
        // old contents.
        return resultCount;
    }
}
