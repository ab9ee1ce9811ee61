/*
 * Verlet simulation of a set of particles linked by constraints. ForceUpdate first moves each
 * particle by gravity and by its damped implicit velocity, which is its current position minus its
 * previous one. It then runs 60 relaxation passes; in each pass every DistanceConstraint is
 * relaxed before every PinConstraint, so pins have the final say. SetStiffness sets one stiffness
 * on all distance constraints at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class VerletComposite
{

    public List<VerletParticle> particles = new List<VerletParticle>();
    public List<Constraint> constraints = new List<Constraint>();

    /// <summary>
    /// The default points along +y and is added to each position scaled by deltaTime.
    /// </summary>
    Vector3 m_gravity = new Vector3(0, 0.2f, 0);
    /// <summary>
    /// Velocity multiplier applied every update: 0.99 keeps 99 percent of the previous motion.
    /// </summary>
    float m_friction = 0.99f;

    public Vector3 Gravity { get { return m_gravity; } set { m_gravity = value; } }
    public float Friction { get { return m_friction; } set { m_friction = value; } }

    public void SetStiffness(float stiffness)
    {
        for (int constraintIdx = 0; constraintIdx < constraints.Count; constraintIdx++)
        {
            Constraint pCurConstraint = constraints[constraintIdx];

            // This is an exact type match, so subclasses of DistanceConstraint are not changed.
            if (pCurConstraint.GetType() == typeof(DistanceConstraint))
            {
                DistanceConstraint pCurDistanceConstraint = (DistanceConstraint)pCurConstraint;

                pCurDistanceConstraint.stiffness = stiffness;
            }
        }
    }

    public void ForceUpdate(float deltaTime)
    {

        foreach (VerletParticle p in particles)
        {

            // Example: pos.y 1.0 and lastPos.y 0.9 with friction 0.99 give a speed of 0.099, which
            // is then scaled by deltaTime.
            Vector3 speed = (p.pos - p.lastPos) * m_friction;

            //Store energy
            p.lastPos = p.pos;

            //Gravity
            p.pos += m_gravity * deltaTime;

            //Inertia
            p.pos += speed * deltaTime;

        }


        //set maximum interval to smooth constrains
        float maxInterval = 60f;
        // Each relax call receives a stepCoef of 1/60, so the 60 passes together apply one full
        // step.
        float interval = 1f / maxInterval;
        //adjust quality of constrain relaxing - accurate constrains are expensive

        for (int i = 0; i < maxInterval; i++)
        {

            foreach (Constraint c in constraints)
            {
                if (c.GetType() == typeof(DistanceConstraint))
                {
                    c.Relax(deltaTime, interval);
                }
            }

            foreach (Constraint c in constraints)
            {
                // Only exact DistanceConstraint and PinConstraint types are relaxed; any other
                // Constraint subclass in the list is never applied.
                if (c.GetType() == typeof(PinConstraint))
                {
                    c.Relax(deltaTime, interval);
                }
            }
        }

    }

}
