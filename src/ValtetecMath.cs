// ValtetecMath is the other name of NikuMath: the same angles, points, random numbers and LerpWave.
global using ValtetecMath = NikuMath;
