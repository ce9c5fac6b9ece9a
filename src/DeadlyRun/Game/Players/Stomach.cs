using System;

namespace DeadlyRun.Game.Players
{
    /// <summary>
    /// Counts the items the player has eaten, up to Capacity; eating can be blocked for a while.
    /// </summary>
    public class Stomach
    {
        public Stomach(int capacity)
        {
            Capacity = capacity;
        }

        /// <summary>Raised with the new count.</summary>
        public event Action<int> StomachFullnessChanged;
        public event Action AbleToEat;
        public event Action UnableToEat;

        public int Count { get; private set; }
        public int Capacity { get; }
        public bool CanEat { get; private set; } = true;

        /// <summary>Takes one item in, unless eating is blocked or the stomach is full.</summary>
        public void Eat()
        {
            if (CanEat && Count < Capacity)
            {
                SetCount(Count + 1);
            }
        }

        public void ResetStomach() => SetCount(0);

        /// <summary>Allows or blocks eating; raises AbleToEat or UnableToEat when that changes.</summary>
        public void SetAbleToEat(bool able)
        {
            if (able == CanEat)
            {
                return;
            }

            CanEat = able;
            (able ? AbleToEat : UnableToEat)?.Invoke();
        }

        private void SetCount(int count)
        {
            Count = count;
            StomachFullnessChanged?.Invoke(count);
        }
    }
}
