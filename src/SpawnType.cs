/// <summary>
/// Fourteen spawn kinds numbered 0 to 13; Unknown is 0, so it is the default value.
/// </summary>
public enum SpawnType
{
	Unknown,
	ManagerCar,
	SecurityCar,
	FireCar,
	AmbulanceCar,
	PlaneMover,
	PeopleMover,
	Target,
	FireTarget,
	VitalTarget,
	MoveTarget,
	DangerTarget,
	Other,
	Bus
}
