/*
 * Holds read-only progress values: Progress<TValue> stores a value with its bounds. The float and
 * int subclasses supply the arithmetic the generic base can't express, which is the amount left to
 * max and the completed fraction of the range. The two-argument constructors pass default(TValue)
 * as min, which is 0 for both float and int.
 */
namespace Braravex.Engine
{
    public delegate void ProgressHandler<TProgress>(Progress<TProgress> progress);

    public class FloatProgress : Progress<float>
    {
        public FloatProgress(float value, float max) : base(value, max)
        {
        }
        
        public FloatProgress(float value, float min, float max) : base(value, min, max)
        {
        }
        
        public override float Remainder
        {
            get
            {
                // Amount still to go before max, measured without regard to min.
                return max - value;
            }
        }

        public override float Completion
        {
            get
            {
                // Fraction of the range covered; value 3 in 2..6 gives 0.25. When min equals max
                // the divisor is zero, and float division yields NaN or infinity instead of
                // throwing.
                return (value - min) / (max - min);
            }
        }

        protected override bool Validate(float value, float min, float max)
        {
            return value >= min && value <= max;
       }
    }

    public class IntProgress : Progress<int>
    {
        public IntProgress(int value, int max) : base(value, max)
        {
        }
        
        public IntProgress(int value, int min, int max) : base(value, min, max)
        {
        }
        
        public override int Remainder
        {
            get
            {
                return max - value;
            }
        }

        public override float Completion
        {
            get
            {
                // Casting before dividing avoids integer division, which would give 0 for every
                // value below max; value 5 in 0..20 gives 0.25.
                return ((float) value - (float) min) / ((float) max - (float) min);
            }
        }

        protected override bool Validate(int value, int min, int max)
        {
            return value >= min && value <= max;
        }
    }

    public abstract class Progress<TValue>
    {
        protected readonly TValue value;
        protected readonly TValue min;
        protected readonly TValue max;
        
        public Progress(TValue value, TValue max) : this(value, default(TValue), max)
        {
        }
        
        public Progress(TValue value, TValue min, TValue max)
        {
            this.value = value;
            this.min = min;
            this.max = max;
        }

        public abstract TValue Remainder { get; }

        public abstract float Completion { get; }

        public TValue Value { get { return value; } }

        public TValue Min { get { return min; } }

        public TValue Max { get { return max; } }

        protected abstract bool Validate(TValue value, TValue min, TValue max);
    }
}
