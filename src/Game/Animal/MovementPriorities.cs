/*
 * Lists seven movement modes, with Idel at 0 through Attacking at 6.
 */
namespace Game.Animal
{
    public enum MovementPriorities
    {
        Idel,
        RandomHoping,
        SeekingTarget,
        WheatEating,
        QueenBreeding,
        FaceEaterAttack,
        Attacking
    }
}
