using UnityEngine;

/// <summary>
/// Something lying on the map that cars eat (scene items, parts, buffs). CheckRadius is the free
/// space ItemManager wants around it when placing it. Once a car is set as its target it flies
/// to that car until it is eaten (collected) or the target is cleared.
/// </summary>
public class SceneResource : MonoBehaviour
{
    public float CheckRadius = 1f;
    public float FlySpeed = 20f;

    private Transform _Target;

    /// <summary>
    /// True while the target is the killer of the car this part fell from; another car's eat range
    /// does not take such a part away.
    /// </summary>
    private bool _KillerEat;

    public void CleanTarget()
    {
        _Target = null;
        _KillerEat = false;
    }

    /// <summary>
    /// A part of a destroyed car goes to the car that destroyed it.
    /// </summary>
    public void SetKillerEat(Transform killer)
    {
        _Target = killer;
        _KillerEat = true;
    }

    /// <summary>
    /// A car's eat range (EatCheck) touched this resource, which now flies to it.
    /// </summary>
    public void SetBeEatTarget(Transform eater)
    {
        if (_KillerEat)
        {
            return;
        }
        _Target = eater;
    }

    void Update()
    {
        if (_Target == null)
        {
            return;
        }
        // A car taken off the map (pooled or destroyed) is no longer followed.
        if (!_Target.gameObject.activeInHierarchy)
        {
            CleanTarget();
            return;
        }
        Vector3 to = _Target.position;
        to.y = transform.position.y;
        transform.position = Vector3.MoveTowards(transform.position, to, FlySpeed * Time.deltaTime);
    }
}
