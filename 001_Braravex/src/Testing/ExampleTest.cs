/*
 * A small adder and a test that checks three sums: positive, mixed-sign giving zero, and negative.
 * The test then returns the result built by GetResult.
 */
namespace Braravex.Testing
{
    public class ExampleClass
    {
        public int Add(int a, int b)
        {
            return a + b;
        }
    }
    
    public class ExampleTest : Test
    {
        public override TestResult Run()
        {
            var exampleClass = new ExampleClass();

            Assert(
                exampleClass.Add(5, 5),
                10);

            Assert(
                exampleClass.Add(5, -5),
                0);

            Assert(
                exampleClass.Add(-5, -5),
                -10);

            return GetResult();
        }
    }
}
