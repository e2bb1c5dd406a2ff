/*
 * Stand-in for the GAlib members that Module1 calls, on objects laid out as Module1 reads them
 * (Debian's GAlib keeps other offsets on 64-bit machines, so its objects can't be handed over).
 * A population keeps its individuals' scores as `size` floats at `scores` (offsets 0 and 8; the
 * library resizes that block with realloc, so it comes from malloc), its scaling scheme at 16,
 * the stats-valid flag at 32 and the average, variance, deviation, maximum and minimum of the
 * scores at 96 to 112. A genetic algorithm keeps its population at 180; a deme GA also keeps its
 * number of demes at 0 and an array of their populations at 8.
 */
#include <math.h>
#include <stddef.h>
#include <stdlib.h>
#include <string.h>

struct __attribute__((packed)) population
{
	int size;
	char pad0[4];
	float *scores;
	void *scaling;
	char pad1[8];
	int statted;
	char pad2[60];
	float ave, var, dev, max, min;
};

struct __attribute__((packed)) ga
{
	int demes;
	char pad0[4];
	struct population **deme;
	char pad1[164];
	struct population *pop;
};

_Static_assert(offsetof(struct population, statted) == 32 && offsetof(struct population, ave) == 96
	&& offsetof(struct population, min) == 112 && offsetof(struct ga, pop) == 180, "Module1's offsets");

/* Average, sample variance (n - 1, as GAlib takes it), deviation, maximum and minimum of the
   scores; kept until the flag at 32 is cleared, unless flag asks for them anew. */
void PopulationStatistics(struct population *p, int flag)
{
	if (p->statted && !flag)
		return;
	double sum = 0, squares = 0;
	float max = p->size > 0 ? p->scores[0] : 0, min = max;
	for (int i = 0; i < p->size; i++)
	{
		sum += p->scores[i];
		max = fmaxf(max, p->scores[i]);
		min = fminf(min, p->scores[i]);
	}
	double ave = p->size > 0 ? sum / p->size : 0;
	for (int i = 0; i < p->size; i++)
		squares += (p->scores[i] - ave) * (p->scores[i] - ave);
	p->ave = (float)ave;
	p->var = p->size > 1 ? (float)(squares / (p->size - 1)) : 0;
	p->dev = sqrtf(p->var);
	p->max = max;
	p->min = min;
	p->statted = 1;
}

void *PopulationScaling(struct population *p, void *scheme)
{
	p->scaling = scheme;
	return scheme;
}

/* A new size adds unscored (0) individuals or drops the last ones; the statistics are then stale. */
static void resize(struct population *p, unsigned int n)
{
	p->scores = realloc(p->scores, n * sizeof(float));
	if (n > (unsigned int)p->size)
		memset(p->scores + p->size, 0, (n - p->size) * sizeof(float));
	p->size = (int)n;
	p->statted = 0;
}

int GeneticAlgorithmPopulationSize(struct ga *ga, unsigned int n)
{
	resize(ga->pop, n);
	return (int)n;
}

/* which is a deme's index, or -1 for every deme. */
int PopulationSize(struct ga *ga, int which, unsigned int n)
{
	for (int i = 0; i < ga->demes; i++)
		if (which == -1 || which == i)
			resize(ga->deme[i], n);
	return (int)n;
}

void *Scaling(struct ga *ga, int which, void *scheme)
{
	for (int i = 0; i < ga->demes; i++)
		if (which == -1 || which == i)
			PopulationScaling(ga->deme[i], scheme);
	return scheme;
}
