/// <summary>
/// The comparison used by RecordInt.EvaluationType. Equal is the default value; Story uses
/// GreaterThanOrEqual.
/// </summary>
public enum IntEvalType
{
	Equal,
	GreaterThan,
	LessThan,
	GreaterThanOrEqual,
	LessThanOrEqual
}
