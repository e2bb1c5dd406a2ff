/*
 * Stand-in for the eSellerate store engine, a billing service that can't be had here: a plain
 * C library with only the members that Module1 calls. The engine counts as installed
 * (InstallEngine answers engine_status, 0), a purchase answers unpaid (its result block holds no
 * serial number) and an update check finds no update. Each call that reaches the store is said
 * on standard error and counted in the globals below, which a test reads by name; results_held
 * counts result blocks not yet given back through DeleteResultData.
 */
#include <stdio.h>
#include <stdlib.h>

typedef const char *str;

unsigned int engine_status = 0;
unsigned int purchases = 0, update_checks = 0, results_held = 0;

/* A result block; the stand-in's hold neither a serial number nor an update. */
static void *new_result(void)
{
	results_held++;
	return malloc(1);
}

unsigned int eSellerate_InstallEngine(void)
{
	return engine_status;
}

unsigned int eSellerate_Purchase(str p0, str p1, str p2, str p3, str p4, str p5, unsigned short p6,
	str p7, str p8, str p9, str p10, str p11, void **result)
{
	purchases++;
	fprintf(stderr, "store stand-in: purchase asked; answered unpaid\n");
	*result = new_result();
	return 0;
}

unsigned int eSellerate_CheckForUpdate(str p0, str p1, str p2, str p3, str p4, str p5, unsigned short p6,
	str p7, str p8, str p9, str p10, str p11, void **result)
{
	update_checks++;
	fprintf(stderr, "store stand-in: update check asked; no update found\n");
	*result = new_result();
	return 0;
}

unsigned short eSellerate_IndexSerialNumberData(void *result, char **serial_number, char **name,
	char **company, unsigned short index)
{
	return 0;
}

void eSellerate_DeleteResultData(void *result)
{
	if (result != NULL)
	{
		results_held--;
		free(result);
	}
}
