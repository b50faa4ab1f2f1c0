/*
 * Top-level statements drive the stub engine: each valid line writes the static Input fields, then
 * Engine.Step runs the frames that read them.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Builds the level, then plays input lines (frames horizontal vertical mouseX click) with a status line after each.
PlayerManager player = Level.Build();
string line;
while ((line = Console.ReadLine()) != null)
{
    float[] step = line.Split(' ', StringSplitOptions.RemoveEmptyEntries)
        .Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : float.NaN).ToArray();
    // A line needs exactly five numbers. A word turns into NaN and fails the check, as in "10 0 1
    // 0 x".
    if (step.Length != 5 || step.Any(float.IsNaN))
    {
        Console.WriteLine("expected: frames horizontal vertical mouseX click");
        continue;
    }
    Input.axes["Horizontal"] = step[1];
    Input.axes["Vertical"] = step[2];
    Input.axes["Mouse X"] = step[3];
    Input.mouseDown = step[4] != 0;
    // The frame count is truncated, so 2.7 runs 2 frames and 0 or less runs none. A click counts
    // in the first frame only.
    Engine.Step((int)step[0]);
    Console.WriteLine($"> position {player.transform.position} facing {player.transform.forward} health {player.playerHealth.playerHealth}"
        + $" keys {PlayerInteract.instance.keys.Count} enemies {Engine.objects.Count(o => o.CompareTag("Enemy"))}");
}
