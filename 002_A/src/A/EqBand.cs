/*
 * Holds one equalizer band's number, its gain stored as a linear factor starting at 1 (0 dB), and
 * the rectangle where its handle was last placed. Decibel values pass through the static
 * conversion helpers.
 */
using System;

namespace A {

public class EqBand {
    private int number;
    private float gain;
    private System.Drawing.RectangleF bounds;

    public EqBand(int number) {
        this.number = number;
        gain = 1;
        bounds = System.Drawing.Rectangle.Empty;
    }

    public int Number {
        get {
            return number;
        }
    }

    public float Gain {
        get {
            return gain;
        }
    }

    public System.Drawing.RectangleF Bounds {
        get {
            return bounds;
        }
        set {
            bounds = value;
        }
    }

    public void SetGainDb(float db) {
        gain = EqBand.DbToLinear(db);
    }

    public static float DbToLinear(float db) {
        // This is amplitude decibels: 20 dB gives 10, -20 dB gives 0.1 and 0 dB gives 1.
        return (float)Math.Pow(10.0, (double) (db / 20f));
    }

    public float GetGainDb() {
       return EqBand.LinearToDb(gain);
    }

    public static float LinearToDb(float linear) {
        return (float)Math.Log10((double) linear) * 20;
    }
}
}
