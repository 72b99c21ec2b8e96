/*
 * Holding element that adds no behaviour of its own: every override only calls the
 * ElementsController version, so it acts exactly like the base element.
 */
using UnityEngine;

public class HitPointController : ElementsController
{
    public override void ActivateTopChecker()
    {
        base.ActivateTopChecker();
    }

    public override void AlertPointforDiceResult()
    {
        base.AlertPointforDiceResult();
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void MarkAvailablePoints()
    {
        base.MarkAvailablePoints();
    }

    protected override void Start()
    {
        base.Start();
    }

}
