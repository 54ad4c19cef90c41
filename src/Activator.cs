/*
 * Edge trigger: Check fires OnActivation only on a Check where activated is false and trigger
 * returns true, and validator returning true resets activated so it can fire again.
 */
using System;

public class Activator
{
    private Func<bool> trigger;
    private Func<bool> validator;

    private bool activated;
    public Action OnActivation;

    public Activator(Func<bool> trigger, Func<bool> validator)
    {
        this.trigger   = trigger;
        this.validator = validator;
        activated      = false;
    }

    public void Check()
    {
        // Validator runs before trigger, so resetting and firing again can both happen in one
        // Check.
        if (validator())
            activated = false;

        if (!activated && trigger())
        {
            OnActivation();
            activated = true;
        }
    }
}
