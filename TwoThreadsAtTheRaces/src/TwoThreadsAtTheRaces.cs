/*
 * Two threads loop forever, each storing its own value in one shared static field and reading it
 * back; whichever check sees the other thread's write, landing between its store and read, throws.
 */
using System;
using System.Threading;
using static System.Threading.Thread;

public class TwoThreadsAtTheRaces
{
    private static int x;

    public static void Main()
    {
        Thread thread1 = new Thread(Activity1);
        Thread thread2 = new Thread(Activity2);

        thread1.Start();
        thread2.Start();

        // -1 is Timeout.Infinite, so the main thread blocks indefinitely.
        Sleep(-1);
    }

    private static void Activity1()
    {
        while(true)
        {
            x = 0;       /* access x */
            // Fails only if Activity2 stores 1 after the line above.
            if (x != 0)  /* access x again */
                throw new Exception();
        }
    }

    private static void Activity2()
    {
        while(true)
        {
            x = 1;       /* access x */
            // Fails only if Activity1 stores 0 after the line above.
            if (x != 1)  /* access x again */
                throw new Exception();
        }
    }
}
