/*
 * Building blocks for VerletComposite. DistanceConstraint pushes or pulls two particles toward a
 * target separation, scaled by stiffness, the step coefficient and deltaTime, and moves both
 * particles equally in opposite directions. PinConstraint holds one particle at a fixed point.
 * VerletParticle stores its current and previous positions; because both start equal, a new
 * particle has zero velocity.
 */
using UnityEngine;

public abstract class Constraint
{
    public abstract void Relax(float deltaTime, float stepCoef);
}

public class DistanceConstraint : Constraint
{

    public VerletParticle a;
    public VerletParticle b;
    public float stiffness;
    public float distance;

    public DistanceConstraint(VerletParticle a, VerletParticle b, float stiffness)
    {

        // On a self-constraint the constructor returns early and leaves a, b and stiffness at
        // their defaults.
        if (a == b)
        {
            Debug.Log("Can't constrain a particle to itself!");
            return;
        }

        this.a = a;
        this.b = b;
        this.stiffness = stiffness;

        distance = (a.pos - b.pos).sqrMagnitude;
    }

    public DistanceConstraint(VerletParticle a, VerletParticle b, float stiffness, float distance)
    {
        this.a = a;
        this.b = b;
        this.stiffness = stiffness;
        this.distance = distance;
    }

    public override void Relax(float deltaTime, float stepCoef)
    {
        Vector3 delta = a.pos - b.pos;

        float currDist = delta.magnitude;
        // The scale factor is (distance² − current length) / current length times the
        // coefficients. Example: distance 2 and current length 5 give (4 − 5) / 5 = −0.2, which
        // pulls a and b toward each other.
        delta *= ((distance * distance - currDist) / currDist) * stepCoef * stiffness * deltaTime;

        a.pos += delta;
        b.pos -= delta;
    }
}

public class PinConstraint : Constraint
{

    public VerletParticle a;
    public Vector3 pos;

    public PinConstraint(VerletParticle a, Vector3 pos)
    {

        this.a = a;

        this.pos = pos;
        // This overload moves the particle onto the pin at construction; the one-argument overload
        // pins the particle where it already is.
        a.pos = pos;
    }

    public PinConstraint(VerletParticle a)
    {

        this.a = a;
        this.pos = a.pos;
    }

    public override void Relax(float deltaTime, float stepCoef)
    {
        a.pos = pos;
    }
}

public class VerletParticle
{

    // Position
    public Vector3 pos = Vector3.zero;
    public Vector3 lastPos = Vector3.zero;

    public VerletParticle(Vector3 pos)
    {

        this.pos = pos;
        this.lastPos = pos;
    }

}
