/*
 * Two threads loop forever, each setting shared x under the same monitor lock and checking it at
 * once, so the other thread's write cannot land between them.
 */
using System;
using System.Threading;

public class TwoThreadsInTheLocks {
    static int x = 0;
    static object monitor = new object();

    public static void Main() {
        Thread a = new Thread(Activity1);
        Thread b = new Thread(Activity2);
        a.Start();
        b.Start();
        // A timeout of -1 waits indefinitely, so Main never returns.
        Thread.Sleep(-1);
    }

    static void Activity1() {
        while(true)
            lock(monitor) {
                x = 0;
                if (x != 0) throw new Exception();
            }
    }

    static void Activity2() {
        while(true)
            lock(monitor) {
                x = 1;
                if (x != 1) throw new Exception();
            }
    }
}
