// ValtetecEase is the other name of NikuEase: the same Lerp, LerpWave, EASING and EASINGWAVE.
global using ValtetecEase = NikuEase;
