using UnityEngine;
using System.Collections.Generic;

public class SimpleMoveCharacterController : Performance
{
	public Transform TargetMovePoint; //assume this is a valid Vector3 for the rest of the duration of the script - i.e. don't delete it
	private CharacterController _characterController; //assume this is a valid CharacterController for the rest of the duration of the script
	
	public float MoveTimeTarget = 1; //how quickly, approximately, we try to reach the target - it gets asymptotically close - this is not our actual time until finish
	public float SpeedCap = 5; //do not exceed this speed
	
	public string RoleToMove = "me";
	
	public float ArrivalPositionTolerance = 0.001f;
	public float ArrivalVelocityTolerance = 0.001f;
	
	private Vector3 _currentVelocity = new Vector3();
	
	public SimpleMoveCharacterController()
	{
	}
	
	public override void Init (Dictionary<string, Entity> actors)
	{
		base.Init (actors);
		
		_characterController = Actors[RoleToMove].gameObject.GetComponent<CharacterController>();
		_currentVelocity = Vector3.zero;
	}
	
	public override float LumpUpdate(float timePassed)
	{
		Vector3 position = Vector3.SmoothDamp(_characterController.transform.position, TargetMovePoint.position, ref _currentVelocity, MoveTimeTarget, SpeedCap);
		
		Vector3 preMod = _characterController.transform.position;
		
		_characterController.Move(position - preMod);
		
		Vector3 estimatedVelocity = (_characterController.transform.position - preMod) / timePassed;
		
		if ((_characterController.transform.position - TargetMovePoint.position).magnitude <= ArrivalPositionTolerance && estimatedVelocity.magnitude <= ArrivalVelocityTolerance)
		{
			//the end. Because the only other way after setting up is an infinite loop that always keeps scrunching closer but never arrives anywhere
			return 0;
		}
		
		return -1;
	}
}
