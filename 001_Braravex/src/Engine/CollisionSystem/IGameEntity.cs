/*
 * Exposes the Unity GameObject that backs an implementing entity.
 */
using UnityEngine;

namespace Braravex.Engine.CollisionSystem
{
	public interface IGameEntity
	{
		GameObject GetGameObject();
	}
}
