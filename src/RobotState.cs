// A robot starts appearing (the default), is normal once faded in, and fades out when disappearing.
public enum RobotState {
	appearing,
	normal,
	disappearing
}
