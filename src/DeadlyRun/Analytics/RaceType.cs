/*
 * Lists the race kinds, one value per kind, Tutorial through Friends.
 */
namespace DeadlyRun.Analytics
{
    public enum RaceType
    {
        Tutorial,
        Multi,
        Arena,
        Friends
    }
}
