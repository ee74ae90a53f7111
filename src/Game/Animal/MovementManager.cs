/*
 * Holds a bunny's movement controllers in priority order and runs one of them each physics step.
 * FindNewSuitableController makes the highest-priority controller whose Useable returns true the
 * current one, calling its OnEnter only on a change; controllers call back into it when they want
 * to be replaced. It also caches the Rigidbody2D, BoxCollider2D and SpriteRenderer that
 * controllers and sprite controllers read.
 */
using System.Collections.Generic;
using Game.STATICS;
using UnityEngine;

using UnityEngine.Rendering;
using Game.AI;

namespace Game.Animal
{
    /// <summary>
    /// A script that quips more animalMovement controllers
    /// </summary>
    public class MovementManager : MonoBehaviour
    {
        [HideInInspector]
        public List<AnimalMovement> movementControllers;

        [HideInInspector]
        public AnimalMovement currentMovementController;

        [HideInInspector]
        public Rigidbody2D rigid;
        [HideInInspector]
        public BoxCollider2D box;
        [HideInInspector]
        public SpriteRenderer spriteRend;

        public float timeOfNextJump
        {
            get
            {
                
                // With no current controller the getter returns a very large time, so callers see
                // no hop coming soon, and the setter does nothing.
                return currentMovementController != null ? currentMovementController.timeOfNextJump : 9999999f;
            }
            set
            {
               if(currentMovementController)
                {
                    currentMovementController.timeOfNextJump = value;
                }
            }
        }

        public void Awake()
        {
            spriteRend = GetComponentInChildren<SpriteRenderer>();
            rigid = GetComponent<Rigidbody2D>();
            box = GetComponent<BoxCollider2D>();
        }

        public void OnBornStart()
        {
            FindNewSuitableController();
        }

        /// <summary>
        /// Handles movement behaviour
        /// </summary>
        public void FixedUpdate()
        {
            // With no current controller each step retries the search instead of moving.
            if (currentMovementController != null)
                currentMovementController.MovementFixedUpdate();
            else
                FindNewSuitableController();
        }

        /// <summary>
        /// Finds new controller
        /// </summary>
        public void FindNewSuitableController()
        {
            // The list is kept in descending priority, so the first useable entry is the best one;
            // if none is useable the current controller is left as it is.
            for (int k = 0; k < movementControllers.Count; ++k)
            {
                if (movementControllers[k].Useable())
                {
                    // Re-picking the same controller leaves its state alone, so calling this every
                    // step doesn't keep resetting its timer.
                    if (movementControllers[k] != currentMovementController)
                    {
                        currentMovementController = movementControllers[k];
                        currentMovementController.OnEnter();
                    }
                    break;
                }
            }
        }

        public void AddMovementController(AnimalMovement movementController)
        {
            int movementControllerPriority = movementController.Priority();

            if (movementControllers == null)
            {
                movementControllers = new List<AnimalMovement>();
            }

            // Inserts before the first entry of lower priority, so the list stays in descending
            // order and equal priorities keep arrival order: priorities [3, 1] plus a new 2 give
            // [3, 2, 1], and another 1 goes after the existing 1.
            for(int k = 0; k < movementControllers.Count; ++k)
            {
                if(movementControllers[k].Priority() < movementControllerPriority)
                {
                    movementControllers.Insert(k, movementController);
                    return;
                }
            }
            movementControllers.Add(movementController);
        }
    }
}
