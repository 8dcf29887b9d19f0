/*
 * Pairs a Spline with a travel direction, and the subclass adds a float parameter so a position
 * along that spline can be stored and serialized by Unity. Every constructor sets all fields, and
 * direction defaults to Forwards.
 */
using UnityEngine;

// This is the simple one, just The Spline and the direction,
// the user defines the parameter
[System.Serializable]
public class BranchingSplinePath {
	public Spline spline;
	public Direction direction;

	public enum Direction {
		Forwards,
		Backwards
	}

	/// <summary>
	/// Protected, so only subclasses can build a path with no spline; outside code must pass one.
	/// </summary>
	protected BranchingSplinePath() {
		this.spline = null;
		this.direction = Direction.Forwards;
	}

	public BranchingSplinePath (Spline spline) {
		this.spline = spline;
		this.direction = Direction.Forwards;
	}

	public BranchingSplinePath (Spline spline, Direction direction) {
		this.spline = spline;
		this.direction = direction;
	}
}

// This one extends BranchingSplinePath with the aggregate parameter
[System.Serializable]
public class BranchingSplineParameter : BranchingSplinePath {
	public float parameter;

	public BranchingSplineParameter() {
		this.spline = null;
		this.parameter = 0f;
		this.direction = Direction.Forwards;
	}

	public BranchingSplineParameter (Spline spline, float parameter) {
		this.spline = spline;
		this.parameter = parameter;
		this.direction = Direction.Forwards;
	}

	/// <summary>
	/// A true flag maps to Forwards and false to Backwards, the inverse of the Forward property
	/// below.
	/// </summary>
	public BranchingSplineParameter (Spline spline, float parameter, bool forward) {
		this.spline = spline;
		this.parameter = parameter;
		this.direction = forward ? Direction.Forwards : Direction.Backwards;
	}

	public bool Forward { get { return this.direction == Direction.Forwards; } }
}
