/*
 * Builds a one-dimensional level as a char array centred on a shared 'S' start cell, laying up to
 * two tunnels from that centre in opposite, randomly ordered directions; each tunnel ends in 'P',
 * its interior cells hold a randomly rolled obstacle difficulty as a character, and unused cells
 * stay '\0'.
 */
using System;
using UnityEngine;

public class LevelGenerator {

    public LevelGenerator() {}

    public char[] Generate(int minLength, int maxLength, int objectives, int minObstacleDifficulty, int maxObstacleDifficulty) {
        objectives = Math.Min(objectives, 2);
        // 2 way tunnel
        char[] levelSequence = new char[maxLength * 2 + 1];
        for (int i = 0; i < levelSequence.Length; i++) {
            levelSequence[i] = '\0';
        }

        int position = levelSequence.Length / 2;
        int mod = 1;
        if (UnityEngine.Random.value >= 0.5f) {
            mod = -1;
        }
        for (int i = 0; i < objectives; i++) {

            int tunnelLength = UnityEngine.Random.Range(minLength, maxLength + 1);
            levelSequence[position] = 'S';
            levelSequence[position+tunnelLength * mod] = 'P';

            for (int t = 1; t < tunnelLength; t++) {
                int obstaclePosition = position + t * mod;
                // generate obstacles!
                int obstacleDifficulty = UnityEngine.Random.Range(minObstacleDifficulty, maxObstacleDifficulty + 1);
                levelSequence[obstaclePosition] = char.Parse(obstacleDifficulty.ToString());
            }

            // position never moves, so flipping mod sends the second tunnel the other way from the
            // same start.
            mod = mod * -1;
        }

        return levelSequence;
    }
}
