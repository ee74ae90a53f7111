/// <summary>
/// Set when the tutorial's magic wheat is eaten, to start the wizard's intro sequence.
/// </summary>
public static class WizardOutAnimation
{
    public static bool intiateSequence;
}
