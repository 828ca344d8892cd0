using System.Threading;

public class TwoThreads
{
    public static void Main()
    {
        // Create separate threads for even and odd #
        Thread threadA =  new Thread(new ThreadStart(EvenActivity));
        // Each thread runs its own static method with a local counter, so the two share no state
        // and need no locking.
        Thread threadB =  new Thread(new ThreadStart(OddActivity));

        threadA.Start();
        threadB.Start();
        // Put main thread to sleep, otherwise it may return early and mess things up
        Thread.Sleep(-1);
    }

    private static void EvenActivity()
    {
        int a = 0;
        while (true)
        {
            // Output from both threads interleaves on the debug port.
            Microsoft.SPOT.Debug.Print(a.ToString());
            a += 2;
            Thread.Sleep(200);
        }
    }

    private static void OddActivity()
    {
        int a = 1;
        while (true)
        {
            // Leading spaces keep odd numbers visually apart from the even thread's lines.
            Microsoft.SPOT.Debug.Print("     " + a);
            a += 2;
            Thread.Sleep(300);
        }
    }
}
