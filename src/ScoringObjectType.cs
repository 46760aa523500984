/// <summary>
/// Fifteen scoring kinds numbered 0 to 14; AnswerBus, appended last, follows TrafficOutlaw rather
/// than the other Answer members.
/// </summary>
public enum ScoringObjectType
{
	Checkpoint,
	Bonus,
	Border,
	Cone,
	FellDown,
	AnswerSelf,
	AnswerBackup,
	AnswerFire,
	AnswerAmbulance,
	AnswerTaxi,
	AnswerGarbage,
	Pedestrian,
	Car,
	TrafficOutlaw,
	AnswerBus
}
