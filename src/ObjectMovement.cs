using UnityEngine;
using System.Collections.Generic;

// Object movement behaviors: for objects that otherwise have a rigidbody
// attached to them (without a character controller).
public class ObjectMovement : MonoBehaviour {

	// Is the player in the air?
	protected bool IsInTheAir() {
		// Ground counts if any down ray from either bottom corner hits a platformy collider; an
		// empty hit list means in the air.
		var raycastHits = AirCheckDownRaycastHits();
		
		// If they're colliding with a platformy GameObject, they're NOT in the air
		foreach (RaycastHit raycastHit in raycastHits) {
			if (Helpers.GameObjectIsPlatformy(raycastHit.collider.gameObject)) {
				return false;
			}
		}
		
		// They're in the air.
		return true;
	}

	// Is there air to the left?
	protected bool IsInTheAirToLeft() {
		var raycastHits = AirCheckLeftRaycastHits();
		
		// If they're colliding with a platformy GameObject, they're NOT in the air
		foreach (RaycastHit raycastHit in raycastHits) {
			if (Helpers.GameObjectIsPlatformy(raycastHit.collider.gameObject)) {
				// Only colliders taller than wide block sideways, so flat floors touched by the
				// side rays do not count as a wall.
				if (raycastHit.collider.transform.localScale.y > 
					    raycastHit.collider.transform.localScale.x) {
					return false;
				}
			}
		}
		
		// They're in the air.
		return true;
	}
	
	// Is there air to the right?
	protected bool IsInTheAirToRight() {
		var raycastHits = AirCheckRightRaycastHits();
		
		// If they're colliding with a platformy GameObject, they're NOT in the air
		foreach (RaycastHit raycastHit in raycastHits) {
			if (Helpers.GameObjectIsPlatformy(raycastHit.collider.gameObject)) {
				// Same rule as the left check: only a collider whose local scale is taller than
				// wide counts as a wall.
				if (raycastHit.collider.transform.localScale.y > 
					    raycastHit.collider.transform.localScale.x) {
					return false;
				}
			}
		}
		
		// They're in the air.
		return true;
	}

	// ---

	// Returns collisions from raycasts downwards from the object
	protected List<RaycastHit> AirCheckDownRaycastHits() {
		var raycastPositions = AirCheckRaycastXPositions();
		
		// Shifts the ray start by one step of vertical velocity (0.016 s, near one 60 fps frame),
		// so a fast fall checks where the body will be. At -10 units/s the start drops 0.16.
		var velocity = rigidbody.velocity.y * 0.016f;
		var yPosition = collider.bounds.center.y + velocity;
		
		var raycastHits = new List<RaycastHit>();
		foreach (var currentXPos in raycastPositions) {
			var xPosition = currentXPos;
			var rayStart = new Vector3(xPosition, yPosition, 0.0f);
			
			// Reaches half the body height below the center plus 0.25 of slack; a 2-unit-tall body
			// probes 1.25 below its shifted center.
			var distanceToCheckForHit = Constants.MOVEMENT_HEIGHT_CAN_BE_ABOVE_GROUND_TO_JUMP +
				collider.bounds.size.y * 0.5f;
			Debug.DrawRay(rayStart, Vector3.down * distanceToCheckForHit);

			// RaycastAll returns every hit along the ray, so the body's own collider can be in the
			// list; callers filter by platformy objects.
			var currentRaycastHits = Physics.RaycastAll(rayStart, Vector3.down, distanceToCheckForHit);
			raycastHits.AddRange(currentRaycastHits);
		}
		
		return raycastHits;
	}
	
	// Returns collisions from raycasts to the left of the object
	protected List<RaycastHit> AirCheckLeftRaycastHits() {
		var raycastPositions = AirCheckRaycastYPositions();
		
		// Same one-frame lead as the down check, taken along x, so a wall is seen one step early
		// when moving fast.
		var velocity = rigidbody.velocity.x * 0.016f;
		var xPosition = collider.bounds.center.x + velocity;
		
		var raycastHits = new List<RaycastHit>();
		foreach (var currentYPos in raycastPositions) {
			var yPosition = currentYPos;
			var rayStart = new Vector3(xPosition, yPosition, 0.0f);
			
			// Side rays reach half the width plus 0.5, twice the slack of the down rays.
			var distanceToCheckForHit = Constants.MOVEMENT_WIDTH_CAN_BE_FROM_WALL_TO_JUMP + collider.bounds.size.x * 0.5f;
			Debug.DrawRay(rayStart, Vector3.left * distanceToCheckForHit);
			
			var currentRaycastHits = Physics.RaycastAll(rayStart, Vector3.left, distanceToCheckForHit);
			raycastHits.AddRange(currentRaycastHits);
		}
		
		return raycastHits;
	}
	
	// Returns collisions from raycasts to the right of the object
	protected List<RaycastHit> AirCheckRightRaycastHits() {
		var raycastPositions = AirCheckRaycastYPositions();
		
		var velocity = rigidbody.velocity.x * 0.016f;
		var xPosition = collider.bounds.center.x + velocity;
		
		var raycastHits = new List<RaycastHit>();
		foreach (var currentYPos in raycastPositions) {
			var yPosition = currentYPos;
			var rayStart = new Vector3(xPosition, yPosition, 0.0f);
			
			var distanceToCheckForHit = Constants.MOVEMENT_WIDTH_CAN_BE_FROM_WALL_TO_JUMP + collider.bounds.size.x * 0.5f;
			Debug.DrawRay(rayStart, Vector3.right * distanceToCheckForHit);
			
			var currentRaycastHits = Physics.RaycastAll(rayStart, Vector3.right, distanceToCheckForHit);
			raycastHits.AddRange(currentRaycastHits);
		}
		
		return raycastHits;
	}

	// Returns X positions at which to spawn ray casts to confirm in air
	protected virtual float[] AirCheckRaycastXPositions() {
		// Rays start at both bottom corners, shifted by the same one-frame x lead as the side
		// rays.
		var velocity = rigidbody.velocity.x * 0.016f;
		var fixedXValues = new float[] {
			collider.bounds.min.x + velocity,
			collider.bounds.max.x + velocity,
		};
		return fixedXValues;
	}
	
	// Returns Y positions at which to spawn ray casts to confirm in air
	protected virtual float[] AirCheckRaycastYPositions() {
		// Side rays start at the bottom and top edges, each shifted by the one-frame y lead.
		var velocity = rigidbody.velocity.y * 0.016f;
		var fixedYValues = new float[] {
			collider.bounds.min.y + velocity,
			collider.bounds.max.y + velocity,
		};
		return fixedYValues;
	}
} 
