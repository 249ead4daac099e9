/// <summary>
/// Lists three ways of measuring distance, with no behaviour attached here.
/// </summary>
public enum DistanceMeasureMethod { CLASSIC, IGNORE_OBSTACLES, STRAIGHT_LINE }
